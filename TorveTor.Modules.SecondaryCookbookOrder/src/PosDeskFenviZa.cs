/*
 * Forwards desk operations to the main register and returns the Entity of each reply. These cover
 * occupying, moving, combining and linking desks, guest counts, remarks, statistics and lookups by
 * desk, flow or room number. Twenty methods follow one shape: read the register info, put this
 * terminal's posNo in a one-entry header, serialize the arguments under their parameter names, and
 * call ServiceStatic. SetStatistics alone fetches the flow's lines first and retries the pair of
 * calls. Three methods throw NotSupportedException and one returns a constant. The file also
 * declares the assembly's own CommunicateException, which every wrapped failure in both files is
 * turned into.
 */
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.System.Ioc;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.ACookbookOrder.Extensions;
using SocketClient;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// This terminal forwards each desk call to the main register. The register's address and this
    /// terminal's number come from IPosFenviZa, and they are read again on every call rather
    /// than cached, so a changed setting takes effect on the next request.
    /// </summary>
    [ModuleName("Secondary")]
    public class PosDeskFenviZa : ServiceBase, IPosDeskFenviZa
    {
        private readonly int port = 4050;
        /// <summary>
        /// The desk records go out as a JSON array under the "users" key. The result is the reply's
        /// Entity, taken without checking a success flag.
        /// </summary>
        public bool AddPosDeskInfo(List<PosDeskInfo> users)
        {

            try
            {
                
                    // The register info is fetched inside the try, so a failure to read it is
                    // reported as a CommunicateException like any network error.
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.AddPosDeskInfo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        users = users
                    })).Entity;
                
            }
            catch (Exception)
            {
                // catch (Exception) takes every exception the try can raise. The original is not
                // passed on as an inner exception.
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// Both desk numbers travel in one body, so the register receives the move as a single
        /// request. Nothing here checks that source and target differ.
        /// </summary>
        public bool ChangeDesk(string sourceDeskNo, string targetDeskNo)
        {
            try
            {

                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.ChangeDesk(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    sourceDeskNo = sourceDeskNo,
                    targetDeskNo = targetDeskNo
                })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// Only the flow number is sent; the reply's Entity is returned as the outcome.
        /// </summary>
        public bool ClearStatistics(string flowNo)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.ClearStatistics(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        flowNo = flowNo
                    })).Entity;

                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The desk numbers are serialized as a JSON array in the order given.
        /// </summary>
        public bool CombinedOrder(string[] deskNos)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.CombinedOrder(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        deskNos = deskNos
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// This sends the same {"flowNo":...} body as GetPosDeskInfoByFlowNo but calls a different
        /// ServiceStatic method.
        /// </summary>
        public PosDeskInfo GetDeskInfoByFlowNo(string flowNo)
        {
            try
            {


                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetDeskInfoByFlowNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo
                })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The link number is sent under the key "no", and a list is returned because several desks
        /// can share it.
        /// </summary>
        public List<PosDeskInfo> GetDeskInfoByLinkFlowNo(string no)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetDeskInfoByLinkFlowNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    no = no
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The exception is thrown outside any try, so the caller gets NotSupportedException itself
        /// rather than a CommunicateException. The clientCommand argument is never read.
        /// </summary>
        public ServerDeskResult GetDeskStateInfo(ClientCommand clientCommand)
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// This and GetPlacedDeskInfoByRoomNo send the same {"roomNo":...} body and differ only in
        /// the ServiceStatic call they make.
        /// </summary>
        public List<PosDeskInfo> GetNotPlacedDeskInfoByRoomNo(string roomNo)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetNotPlacedDeskInfoByRoomNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    roomNo = roomNo
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        public List<PosDeskInfo> GetPlacedDeskInfoByRoomNo(string roomNo)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetPlacedDeskInfoByRoomNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    roomNo = roomNo
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        public PosDeskInfo GetPosDeskInfoByFlowNo(string flowNo)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetPosDeskInfoByFlowNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        public PosDeskInfo GetPosDeskInfoByNo(string no)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetPosDeskInfoByNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    no = no
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// Calling with no numbers sends {"nos":[]}; the lookup is one request, not one per number.
        /// </summary>
        public List<PosDeskInfo> GetPosDeskInfoByNos(params string[] nos)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetPosDeskInfoByNos(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    nos = nos
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        public List<PosDeskInfo> GetPosDeskInfoByRoomNo(string roomNo)
        {
            try
            {
                PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                addressHeader.Add("posNo", posinfo.PosNo);
                return ServiceStatic.GetPosDeskInfoByRoomNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                {
                    roomNo = roomNo
                })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        public int GetPosDeskInfoPackageId()
        {
            return 0;
        }



        /// <summary>
        /// The new count is sent as an int beside the desk number, under "deskNo" and "num".
        /// </summary>
        public bool ModifyNum(string deskNo, int num)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.ModifyNum(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        deskNo = deskNo,
                        num = num
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// This throws NotSupportedException directly, with nothing sent to the register and no
        /// wrapping.
        /// </summary>
        public bool RemoveAllData()
        {
            throw new NotSupportedException();
        }



        public bool RemovePosDeskInfoByDeskNo(string deskNo)
        {
            try
            {
               
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.RemovePosDeskInfoByDeskNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        deskNo = deskNo
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        public bool RemoveWholeRemark(string flowNo)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.RemoveWholeRemark(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        flowNo = flowNo
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The linked desks become a JSON array beside the main desk. For example,
        /// SetLinkDesk("D1","D2","D3") sends {"deskNo":"D1","targetDeskNo":["D2","D3"]}.
        /// </summary>
        public bool SetLinkDesk(string deskNo, params string[] targetDeskNo)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.SetLinkDesk(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        deskNo = deskNo,
                        targetDeskNo = targetDeskNo
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// This throws NotSupportedException outside any try, so it is not turned into a
        /// CommunicateException.
        /// </summary>
        public bool SetPosDeskInfo(List<PosDeskInfo> users)
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// This calls ServiceStatic.SetDeskRemark, and tasteList is one string here, whereas
        /// SetWholeRemark sends an array.
        /// </summary>
        public bool SetRemark(string deskNo, string tasteList)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.SetDeskRemark(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        deskNo = deskNo,
                        tasteList = tasteList
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// Each attempt reads the flow's lines from the register and then sends the statistics. The
        /// two counts sent are derived from those lines, not taken from the foodCount and
        /// okFoodCount arguments; only flowNo and totalAmt pass through unchanged.
        /// </summary>
        public bool SetStatistics(string flowNo, decimal totalAmt, decimal foodCount, decimal okFoodCount)
        {
            // i counts attempts across both the fetch and the set.
            int i = 0;
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    
                        // res keeps this new result if no set call is ever reached, for example
                        // when every fetch reports failure.
                        ServiceResult<bool> res = new ServiceResult<bool>();
                        // With i starting at 0 and incremented at the top, the body runs for i =
                        // 1, 2, 3 and 4, which gives at most four attempts, with no pause between
                        // them.
                        while (i <= 3)
                        {
                            i++;
                            //先获取菜品，在设置
                            //获取菜品
                            ServiceResult<List<PosTranFlowHD>> flowHDResult = ServiceStatic.GetPosTranFlowHDByFlowNo(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                            {
                                flowNo = flowNo

                            }));
                            // Only a successful fetch leads to a set. foodCount sums SaleQty, with
                            // null counted as 0, over lines whose SellWay is "A"; okFoodCount adds
                            // the condition Status == 1. For example, lines (A, 2, status 1), (A,
                            // 3, status 0) and (B, 5, status 1) give foodCount 5 and okFoodCount
                            // 2.
                            if (flowHDResult.IsSucceed)
                            {
                                //设置
                                res = ServiceStatic.SetStatistics(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                                {
                                    flowNo = flowNo,
                                    totalAmt = totalAmt,
                                    foodCount = flowHDResult.Entity.Where(m => m.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()),
                                    okFoodCount =
                                    flowHDResult.Entity.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault())
                                }));
                                //退出
                                if (res.IsSucceed)
                                {
                                    // Only a successful set ends the loop early. A failed set
                                    // starts a new attempt that reads the lines again.
                                    break;
                                }
                            }
                        }
                        // The value returned is the Entity of the last set attempt, whether or not
                        // it succeeded. Any exception in the loop, such as a null Entity from the
                        // fetch, ends all attempts at once through the catch below.
                        return res.Entity;
                    
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// The remarks go as a JSON array under "tasteList" for the whole flow, not for a single
        /// desk.
        /// </summary>
        public bool SetWholeRemark(string flowNo, string[] tasteList)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.SetWholeRemark(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        flowNo = flowNo,
                        tasteList = tasteList
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }



        /// <summary>
        /// flowNo is optional. When it is omitted, the body still carries a flowNo property,
        /// holding null.
        /// </summary>
        public bool UseOccupyDesk(string deskNo, int num, string flowNo = null)
        {
            try
            {
                
                    PosInfo posinfo = GetService<IPosFenviZa>().GetPosInfo();
                    Dictionary<string, string> addressHeader = new Dictionary<string, string>();
                    addressHeader.Add("posNo", posinfo.PosNo);
                    return ServiceStatic.UseOccupyDesk(posinfo.IpAddress, addressHeader, JsonConvert.SerializeObject(new
                    {
                        deskNo = deskNo,
                        num = num,
                        flowNo = flowNo
                    })).Entity;
                
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }
    }
}

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// The exception is internal to this assembly. Code elsewhere catches it as the
    /// CalraRel.Core.Common.ServicesException.CommunicateException it derives from.
    /// </summary>
    [Serializable]
    class CommunicateException : CalraRel.Core.Common.ServicesException.CommunicateException
    {
        /// <summary>
        /// Every throw new CommunicateException() in this namespace resolves to this class, because
        /// C# finds types declared in the enclosing namespace before types brought in by the
        /// file-level using directives.
        /// </summary>
        public CommunicateException()
        {
        }

        public CommunicateException(string message) : base(message)
        {
        }

        public CommunicateException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// This is the serialization constructor that a [Serializable] exception needs in order to
        /// be rebuilt from SerializationInfo. It passes everything to the base class.
        /// </summary>
        protected CommunicateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
