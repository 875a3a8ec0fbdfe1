/*
 * Declares the download and upload side of sync: a settable ProgressInfo for progress messages,
 * download calls returning bool, void uploads for card flows, member logs, payments and shifts,
 * plus waiter task execution, picture download and two settable task flags.
 */
using Newtonsoft.Json;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync.Models;
using System.Diagnostics.Eventing.Reader;

namespace TorveTor.IModuleServices.DataSync
{
    public interface IDownloadDataService
    {
        /// <summary>
        /// 进度提示
        /// </summary>
        ProgressInfo ProgressMessage { get; set; }

        /// <summary>
        /// 启动获取服务端数据
        /// </summary>
        /// <returns></returns>
        bool Download();
        bool DownLoadUpdateData();
       
        bool DownloadUserPackage();

        bool DownloadPosRoomInfoPackage();

        void UpMbCardFlow();
        void UpMbInfoLog();
        void UpPayRecord();
        void UpShiftRecord();

        void ExecWaiterTask();

        void DownPic();

        bool IsInitTask { get; set; }

        bool IsTask { get; set; }
    }
}
