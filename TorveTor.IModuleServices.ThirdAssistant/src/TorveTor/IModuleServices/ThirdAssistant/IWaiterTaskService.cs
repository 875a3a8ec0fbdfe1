/*
 * Contract for waiter-side task handling. Ten operations take a PosTask and answer only with a
 * bool, and four parameterless getters each return a PosTask.
 */
using TorveTor.IModuleServices.ThirdAssistant.Models;

namespace TorveTor.IModuleServices.ThirdAssistant
{
    public interface IWaiterTaskService
    {
        /// <summary>
        /// The bool is the only result these operations give; their signatures return no error text
        /// or code.
        /// </summary>
        bool OpenDesk(PosTask posTask);

        bool SetLinkDesk(PosTask posTask);

        bool ModifyNum(PosTask posTask);

        bool ChangeDesk(PosTask posTask);

        bool AddTranFlowHD(PosTask posTask);

        bool AddTranFlowHD1(PosTask posTask);

        bool AddTranPayHD(PosTask posTask);

        bool Reminder(PosTask posTask);

        bool CanelOrder(PosTask posTask);

        bool SetWait(PosTask posTask);

        /// <summary>
        /// 获取目前正在执行的包房即时状态
        /// </summary>
        /// <returns></returns>

        PosTask GetRoomTask();

        /// <summary>
        /// 获取目前正在执行的餐桌即时状态
        /// </summary>
        /// <returns></returns>
        PosTask GetTableTask();

        /// <summary>
        /// 获取应用程序当前活动流水
        /// </summary>
        /// <returns></returns>
        PosTask GetTranFlowTask();
        /// <summary>
        /// Like the three getters above it, this one takes no input and returns a single PosTask.
        /// </summary>
        PosTask GetBillPaymentInfoTask();
    }
}
