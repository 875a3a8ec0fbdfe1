/*
 * Sends each sold-out-dish operation to the register at the address returned by IPosFenviZa and
 * hands back the typed Entity of the reply. Every method reads the register info again and builds
 * a new header dictionary whose one entry is this terminal's posNo. It then serializes its
 * arguments as an anonymous object, so each JSON key is the parameter name, and passes address,
 * header and body to the matching ServiceStatic method. The methods share no state, so they can be
 * called in any order.
 */
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.System.Ioc;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.ACookbookOrder.Extensions;
using System.Collections.Generic;

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// This service is the sold-out dish counterpart of PosDeskFenviZa. It uses the same header
    /// and body pattern and throws the same CommunicateException on any failure.
    /// </summary>
    [ModuleName("Secondary")]
    public class FoodDisableService : ServiceBase, IFoodDisableService
    {
        /// <summary>
        /// The record is nested under a "foodDisable" key, so the body is {"foodDisable":{...}}
        /// rather than the bare record. The returned boolean is the reply's Entity, read without
        /// checking any success flag on the result.
        /// </summary>
        public bool AddFoodDisable(FoodDisable foodDisable)
        {
            try
            {
                
                    // If GetPosInfo returns null, reading PosNo throws inside the try, and the
                    // caller sees only a CommunicateException.
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.AddFoodDisable(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        foodDisable = foodDisable
                    })).Entity;
                
            }
            catch
            {
                // The bare catch also takes serialization and lookup errors. The original
                // exception is not attached, so callers learn that the call failed but not why.
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The body is an empty JSON object "{}", so the register has only the posNo header to go
        /// on.
        /// </summary>
        public bool Clear()
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.Clear(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {

                    })).Entity;
                
            }
            catch
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// Like Clear, this sends "{}" and relies on the header alone; the list comes straight from
        /// the reply's Entity.
        /// </summary>
        public List<FoodDisable> GetFoodDisables()
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.GetFoodDisables(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {

                    })).Entity;
                
            }
            catch
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// Calling with no food numbers sends {"foodNos":[]}. An explicit null reaches the
        /// serializer as a null array instead.
        /// </summary>
        public List<FoodDisable> GetFoodDisablesByFoodNos(params string[] foodNos)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.GetFoodDisablesByFoodNos(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        foodNos = foodNos
                    })).Entity;
                
            }
            catch
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The count is an int sent under "num", while ModifySingleQty sends a decimal under "qty";
        /// both identify the dish by "foodNo".
        /// </summary>
        public bool ModifyFoodDisable(string foodNo, int num)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.ModifyFoodDisable(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        foodNo = foodNo,
                        num = num
                    })).Entity;
                
            }
            catch
            {
                throw new CommunicateException();
            }
        }



        public bool ModifySingleQty(string foodNo, decimal qty)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.ModifySingleQty(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        foodNo = foodNo,
                        qty = qty
                    })).Entity;
                
            }
            catch
            {
                throw new CommunicateException();
            }
        }




        /// <summary>
        /// The dictionary serializes as a JSON object keyed by food number. For example,
        /// {"F01":2,"F02":0.5} is sent as {"foodNos":{"F01":2,"F02":0.5}}, and dictionary keys keep
        /// each food number to one entry.
        /// </summary>
        public bool ModifyQty(Dictionary<string,decimal> foodNos)
        {
            try
            {

                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.ModifyQty(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    foodNos=foodNos

                })).Entity;

            }
            catch
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Only the single food number goes in the body, under the key "foodNo".
        /// </summary>
        public bool RemoveFoodDisable(string foodNo)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.RemoveFoodDisable(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        foodNo = foodNo
                    })).Entity;
                
            }
            catch
            {
                throw new CommunicateException();
            }
        }
    }
}
