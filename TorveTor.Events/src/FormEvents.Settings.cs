/*
 * Connects the host page's JSON calls to the POS services for terminal binding, host address
 * changes and reading and saving settings. Reads of system settings go through the shared
 * _sysInfos cache, which is loaded on first use. SetSetting, SetSettings and SetTsPosInfo set that
 * cache to null so the next read reloads it. Each method takes a JSON string and returns a
 * serialized result, except BindPosData, which returns a ServiceResult object.
 */
using CalraRel.Core.Common.ServicesException;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using PosBindDef = TorveTor.IModuleServices.DataSync.Models.PosBindDef;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        public ServiceResult BindPosData(string formData)
        {
            var result = new ServiceResult {IsSucceed = false};
            // formData must deserialize to a PosBindDef. Its Account is reused below, so binding
            // and the config reset work on the same account value.
            var binddata = Newtonsoft.Json.JsonConvert.DeserializeObject<PosBindDef>(formData);
            // The returned result starts as failed and only takes its success flag from the bind
            // call. The service's own message is kept only on failure, where the prefixed text is
            // added to it.
            var bindresult = ServiceBase.StaticGetService<IPosDefService>().BindPosDef(binddata);
            result.IsSucceed = bindresult.IsSucceed;
            if (!bindresult.IsSucceed)
            {
                result.Message = "绑定注册失败," + bindresult.Message;
            }
            else
            {
                //重置服务配置文件信息
                ValvovanConfigure.Config = new ConfigureInfo()
                {
                    Account = binddata.Account.ToString(),
                };
            }
            // On success the global configuration is replaced by a new ConfigureInfo holding only
            // Account. Any other configuration properties go back to their defaults.
            return result;
        }

        //当修改了连接的IP地址之后，需要重新判断该IP地址是否连接，如果不能连接则返回错误
        public string UpdateHostAddress(string ipAddress)
        {
            // The address is saved first. The connection test below only runs when the save
            // reports success.
            bool succeeded = ServiceBase.StaticGetService<IPosFenviZa>().UpdateHostAddress(ipAddress);

            if (succeeded)
            {
                try
                {
                    // The POS record's HkSvrFlag picks the desk service. "Y" resolves it by the
                    // key "Secondary", and any other value uses a null key. The room lookup with
                    // null is only a round trip to prove the new address answers.
                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null)
                        .GetPosDeskInfoByRoomNo(null);       //测试能否连接ksp或者client机器
                }
                catch (CommunicateException)
                {   //无法连接则返回失败
                    // Only CommunicateException becomes a failure result naming the new address.
                    // Any other exception from the probe propagates to the caller.
                    return
                        Newtonsoft.Json.JsonConvert.SerializeObject(new
                            {IsSucceed = false, Message = "新的ip" + ipAddress + "无法连接,请重新修改"});
                }
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(new { IsSucceed = succeeded, Message = "修改成功" });
        }

        public string GetPos()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo());
        }

        /// <summary>
        /// 取配置
        /// </summary>
        /// <param name="settingName">json字符串数组</param>
        /// <returns></returns>
        public string GetSetting(string settingName)
        {
            // The result is always marked successful. Requested names with no stored setting are
            // simply left out of Entity.
            var result = new ServiceResult<Dictionary<string, string>>() {IsSucceed = true};
            // settingName is a JSON array of names. For example, ["a","b"] with only "a" stored
            // yields Entity {"a": value of a}.
            var settingNames = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(settingName);
            if (_sysInfos == null)
            {
                // The first read fills the shared cache. Later calls reuse it until a setter
                // clears it.
                _sysInfos = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfos();
            }
            var sysInfos = _sysInfos.Where(p => settingNames.Contains(p.PName)).ToList();
            // ToDictionary throws ArgumentException if two stored settings share a PName.
            result.Entity = sysInfos.ToDictionary(p => p.PName, p => p.PValue);
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        //功能同GetSetting，增加对返回值进行特殊处理，当key是WindowsPrinterName的时候把本机打印机列表赋值给它
        /// <summary>
        /// 取配置
        /// </summary>
        /// <returns></returns>
        public string GetTsPosInfoSetting(string scat)
        {
            try
            {
                // Terminal settings are looked up by this POS's PosNo, although the service method
                // is named by scat. The scat parameter is not read.
                PosInfo posInfo =
                    ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                var result = new ServiceResult<Dictionary<string, object>>() {IsSucceed = true};
                var tsPosInfos =
                    ServiceBase.StaticGetService<ITsPosFenviZa>()
                        .GetTsPosInfoByScat(posInfo.PosNo);

                var scInfos = ServiceBase.StaticGetService<IScFenviZa>().GetScInfoAll();

                // Terminal rows go in as whole TsPosInfo objects keyed by ParaName. Shared
                // settings are then added only for names not already taken, so a terminal value
                // wins over a shared one of the same name.
                result.Entity = tsPosInfos.ToDictionary(p=>p.ParaName,p=>(object) p);
                scInfos.ForEach(m =>
                {
                    if (!result.Entity.ContainsKey(m.PName))
                    {
                        result.Entity.Add(m.PName,m.PValue);
                    }
                });
                var installedPrinters = PrinterSettings.InstalledPrinters;
                // The terminal must have a WindowsPrinterName row stored as a TsPosInfo. The
                // printer list is written into that object before serialization.
                TsPosInfo tsPosInfo = result.Entity["WindowsPrinterName"] as TsPosInfo;
                string strValueKeys = "";
                foreach (var strValueKey in installedPrinters)
                {
                    // Each installed printer name is followed by a "|". For example, printers P1
                    // and P2 give "P1|P2|", used as both the value keys and the display names.
                    strValueKeys = strValueKeys + strValueKey.ToString() + "|";
                }
                tsPosInfo.ValueKeys = strValueKeys;
                tsPosInfo.ValueNames = strValueKeys;
                
                return Newtonsoft.Json.JsonConvert.SerializeObject(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 设置配置
        /// </summary>
        /// <param name="name">配置名称</param>
        /// <param name="value">配置值</param>
        public string SetSetting(string name, string value)
        {
            ServiceResult result = new ServiceResult {IsSucceed = true};
            // The setting is stored through AddSysInfo. The result carries that call's success
            // flag.
            var isSucceed = ServiceBase.StaticGetService<ISysFenviZa>().AddSysInfo(new SysInfo { PName = name, PValue = value });
            result.IsSucceed = isSucceed;
            // Clearing the cache makes the next GetSetting, GetMediaUrls or GetImageUrls read the
            // new value.
            _sysInfos = null;
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        public string GetMediaUrls()
        {
            try
            {
                
                var lists = new List<object>();
                if (_sysInfos == null)
                {
                    _sysInfos = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfos();
                }
                // The folder comes from the "mediaFilePath" setting. Without it, an empty JSON
                // array is returned.
                var sysInfo = _sysInfos.Where(p => p.PName == "mediaFilePath").FirstOrDefault();
                if (sysInfo != null)
                {
                    // All subfolders are searched. EndsWith is case-sensitive here, so a file
                    // ending in ".MP4" is not listed.
                    var files = Directory.EnumerateFiles(sysInfo.PValue, "*.*", SearchOption.AllDirectories)
                        .Where(s => s.EndsWith(".avi")
                                    || s.EndsWith(".mpg")
                                    || s.EndsWith(".asf")
                                    || s.EndsWith(".wmv")
                                    || s.EndsWith(".mp4"))
                        .ToArray();
                    var foodNames = files.Select(p => Path.GetFileNameWithoutExtension(p)).ToList();

                    // All file names without extension are looked up in one call. Each file is
                    // then matched to a food by exact FoodName.
                    var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNames(foodNames);
                    foreach (var file in files)
                    {
                        // foodInfo is null when no food has that file's name. The entry is still
                        // added with its path.
                        var foodInfo = foodInfos.Where(p => p.FoodName == Path.GetFileNameWithoutExtension(file)).FirstOrDefault();
                        lists.Add(new
                        {
                            path = file,
                            foodInfo = foodInfo
                        });
                    }
                }

                return Newtonsoft.Json.JsonConvert.SerializeObject(lists);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public string GetImageUrls()
        {
            try
            {
                var lists = new List<object>();
                if (_sysInfos == null)
                {
                    _sysInfos = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfos();
                }
                // This works the same as GetMediaUrls, but reads the "itemPictureFilePath" setting
                // and image extensions.
                var sysInfo = _sysInfos.Where(p => p.PName == "itemPictureFilePath").FirstOrDefault();
                if (sysInfo != null)
                {
                    var files = Directory.EnumerateFiles(sysInfo.PValue,"*.*",SearchOption.AllDirectories)
                        .Where(s=>s.EndsWith(".bmp") 
                                    || s.EndsWith(".jpg") 
                                    || s.EndsWith(".jpeg")
                                    || s.EndsWith(".png")
                                    || s.EndsWith(".gif"))
                        .ToArray();
                    var foodNames = files.Select(p => Path.GetFileNameWithoutExtension(p)).ToList();

                    var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNames(foodNames);
                    foreach (var file in files)
                    {
                        // When two files share a base name in different folders, both map to the
                        // same first matching food.
                        var foodInfo = foodInfos.Where(p => p.FoodName == Path.GetFileNameWithoutExtension(file))
                            .FirstOrDefault();
                        lists.Add(new
                        {
                            path = file,
                            foodInfo = foodInfo
                        });
                    }
                }

                return Newtonsoft.Json.JsonConvert.SerializeObject(lists);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns></returns>
        public string SetSettings(string text)
        {
            // text is a JSON object of name to value, for example {"a":"1","b":null}.
            var sysInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string,string>>(text);

            ServiceResult result = new ServiceResult {IsSucceed = true};
            foreach (var sysInfo in sysInfos)
            {
                // Entries with a null value are skipped, so they leave the stored setting
                // unchanged.
                if (sysInfo.Value != null)
                {
                    var isSucceed =
                        ServiceBase.StaticGetService<ISysFenviZa>().AddSysInfo(new SysInfo
                        {
                            PName = sysInfo.Key,
                            PValue = sysInfo.Value
                        });
                }
            }
            // The result reports success whatever the individual AddSysInfo calls returned.
            result.IsSucceed = true;
            _sysInfos = null;
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        //功能同SetSettings，增加特殊处理，key是AutoDoCustPlu的不入库
        public string SetTsPosInfo(string text)
        {
            var tsPosInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
            ServiceResult result = new ServiceResult { IsSucceed = true };
            bool scSaved = true;
            // AutoDoCustPlu is taken out of the dictionary so the loop below never stores it as a
            // terminal setting. It is written to the shared settings instead.
            if (tsPosInfos.ContainsKey("AutoDoCustPlu"))
            {
                Dictionary<string, string> sc = new Dictionary<string, string>();
                sc.Add("AutoDoCustPlu", tsPosInfos["AutoDoCustPlu"]);
                tsPosInfos.Remove("AutoDoCustPlu");
                //客户化变更云端
                try
                {
                    // The cloud is updated first, and the local copy only after the cloud accepts
                    // it. Any failure is reported in the result, and the rest of the terminal
                    // settings are still saved.
                    ServiceResult resultProxy = ServiceBase.StaticGetService<IBasicDataPackageService>().EditScInfoByPName(sc);
                    if (resultProxy.IsSucceed)
                    {
                        ServiceBase.StaticGetService<IScFenviZa>().EditScInfoByPName(sc);
                    }
                    else
                    {
                        scSaved = false;
                        result.Message = resultProxy.Message;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from either the cloud or the local update is caught here. It
                    // only fails this one setting, and the message goes into the result.
                    scSaved = false;
                    result.Message = ex.Message;
                }
            }
            PosInfo posInfo =
           ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // Each remaining non-null entry becomes a terminal setting. The account and warehouse
            // come from _wareHouse, and PosNo comes from the current POS record.
            foreach (var tsPosInfo in tsPosInfos)
            {
                if (tsPosInfo.Value != null)
                {
                    var isSucceed =
                        ServiceBase.StaticGetService<ITsPosFenviZa>().SetTsPosInfo(new TsPosInfo
                        {
                            Account = _wareHouse.Account.GetValueOrDefault(),
                            WareHouseId = _wareHouse.WareHouseID,
                            PosNo = posInfo.PosNo,
                            ParaName = tsPosInfo.Key,
                            ParaValue = tsPosInfo.Value
                        });
                }
            }
            _tsPosInfos = null;
            // Success depends only on the AutoDoCustPlu step. Without that key it stays true,
            // whatever the terminal setting writes returned.
            result.IsSucceed = scSaved;
            // Both caches are cleared, because the shared and terminal settings may both have
            // changed.
            _sysInfos = null;
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

    }

}
