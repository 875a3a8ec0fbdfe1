/*
 * Keeps transaction log rows in a local SQLite table, opening a fresh data context for each call
 * and copying fields between the module TranLog model and the data-access TranLog entity. Rows go
 * in as a batch. Pending flow numbers are listed a page at a time, the rows for chosen flow
 * numbers are read back, and a flow number's rows are flagged as uploaded. A flow number stays in
 * the pending list while any of its rows lacks the "Y" flag, and drops out once
 * SetUpPloadByFlowNos has flagged all its rows.
 */
using TorveTor.Core.Common.FormatModel;
using System;
using System.Collections.Generic;
using System.Linq;
using mdlCo = TorveTor.IModuleServices.CookbookOrder.Models;
using dalCo = TorveTor.DataAccess.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 本地 数据库 流水表
    /// </summary>
    public class TranLogRepository
    {
        /// <summary>
        /// 批量新增 流水
        /// </summary>
        /// <param name="tranLogs">流水</param>
        /// <returns>成功/失败</returns>
        public bool AddTranLog(List<mdlCo.TranLog> tranLogs)
        {
            // The context is disposed when the method returns, so no tracked entity outlives the
            // call.
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Id and UploadFlag are not copied, so new rows take the entity defaults for them
                // and not any value set on the model.
                context.TranLogTable.AddRange(tranLogs.Select(p => new dalCo.Entities.TranLog()
                {
                    Amt = p.Amt,                                //实销金额
                    AuthID = p.AuthID,                          //授权人
                    DcTime = p.DcTime,                          //交易时间
                    DeskNo = p.DeskNo,                          //消费台子号
                    FoodName = p.FoodName,                      //商品名称
                    Foodno = p.Foodno,                          //商品编号
                    OperDate = p.OperDate,                      //营业日
                    OperID = p.OperID,                          //收银员
                    PosNo = p.PosNo,                            //手台号
                    Qty = p.Qty,                                //数量
                    ShiftFlowNo = p.ShiftFlowNo,                //交班流水号
                    TAccount = p.TAccount,                      //交易流水账号
                    TId = p.TId,                                //交易流水实物号
                    TimeBand = p.TimeBand,                      //餐段
                    TranflowNo = p.TranflowNo,                  //交易流水号
                    TranReason = p.TranReason,                  //交易原因
                    TranRemark = p.TranRemark,                  //交易备注
                    TranType = p.TranType,                      //交易类型
                    UnitName = p.UnitName,                      //单位名
                    WarehouseID = p.WarehouseID                 //档口
                }));
                // SaveChanges returns the number of written entries, so an empty input list gives
                // false even though nothing went wrong.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据交易流水 号获取流水
        /// </summary>
        /// <param name="flowNos">交易流水 号</param>
        /// <returns>流水</returns>
        public List<mdlCo.TranLog> GetUpTranLogByFlowNos(params string[] flowNos)
        {
            using (var context = new dalCo.SQLiteDataContext())
            {
                // The Contains filter matches any row whose flow number is in the array, with no
                // defined order. An empty array returns an empty list, and UploadFlag is not
                // mapped back, so callers cannot see it.
                return context.TranLogTable
                    .Where(p => flowNos.Contains(p.TranflowNo))
                    .Select(p => new mdlCo.TranLog()
                    {
                        Amt = p.Amt,                                //实销金额
                        AuthID = p.AuthID,                          //授权人
                        DcTime = p.DcTime,                          //交易时间
                        DeskNo = p.DeskNo,                          //消费台子号
                        FoodName = p.FoodName,                      //商品名称
                        Foodno = p.Foodno,                          //商品编号
                        OperDate = p.OperDate,                      //营业日
                        OperID = p.OperID,                          //收银员
                        PosNo = p.PosNo,                            //手台号
                        Qty =  p.Qty,                               //数量
                        ShiftFlowNo = p.ShiftFlowNo,                //交班流水号
                        TAccount = p.TAccount,                      //交易流水账号
                        TId = p.TId,                                //交易流水实物号
                        TimeBand = p.TimeBand,                      //餐段
                        TranflowNo = p.TranflowNo,                  //交易流水号
                        TranReason = p.TranReason,                  //交易原因
                        TranRemark = p.TranRemark,                  //交易备注
                        TranType = p.TranType,                      //交易类型
                        UnitName = p.UnitName,                      //单位名
                        WarehouseID = p.WarehouseID                 //档口
                    }).ToList();
            }
        }

        /// <summary>
        /// 设置上传标识
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool SetUpPloadByFlowNos(string flowNo)
        {
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Every row sharing the flow number is loaded and tracked, so a single SaveChanges
                // writes all the flags together; a flow number with no rows gives false.
                foreach (var item in context.TranLogTable.Where(p => p.TranflowNo == flowNo).ToList())
                {
                    item.UploadFlag = "Y";
                }
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取未上传的流水号
        /// </summary>
        /// <returns>流水号</returns>
        public Page<string> GetUpTranLogFlowNos(QueryParams queryParams)
        {
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Index counts from 1, since the skip below is (Index - 1) * Size.
                var page = new Page<string>() { PageIndex = queryParams.Index, PageSize = queryParams.Size };

                // Rows not yet flagged are grouped so that each flow number appears once however
                // many rows it has, and its highest row Id is kept as a sort key.
                var query = context.TranLogTable
                    .Where(p => p.UploadFlag != "Y")
                    .GroupBy(q => q.TranflowNo)
                    .Select(tmp => new { TranflowNo = tmp.Key, Id = tmp.Max(p => p.Id) });

                // Total counts distinct pending flow numbers, not rows.
                page.Total = query.Count();
                // Ceiling division: Total 25 with PageSize 10 gives 2 here and 3 after the
                // remainder check. A PageSize of 0 throws a divide-by-zero error.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount += 1;
                }
                // Flow numbers are ordered by their newest row Id. Index 2 with Size 10 skips 10
                // and takes the next 10.
                page.Items = query.OrderBy(p => p.Id).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => p.TranflowNo).ToList();

                return page;
            }
        }
    }
}
