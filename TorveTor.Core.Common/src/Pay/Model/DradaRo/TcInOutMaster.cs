/*
 * Holds one stock in/out document header. Plain properties carry its fields, and read-only getters
 * turn its codes and amounts into display text and signed figures. CheckStatusDesc and
 * IsWaitingChecking read CheckStatus, while InoutPropertyDesc and the three *Val amounts read
 * InoutProperty, and SupCustFlag reads the prefix of InOutNo. TotalAmtVal, PayDiscAmtVal and
 * PaidAmtVal apply one shared sign rule and PaidStatus subtracts them, so changing that rule in
 * only one getter would skew the settlement check. Each getter recomputes on every read and none
 * writes back to the stored fields, UnPaidAmt included.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 出入库主表(TcInOutMaster)
    /// </summary>
    public class TcInOutMaster : TDEntityBase
    {
        /// <summary>
        /// 出入库单号
        /// </summary>
        public String InOutNo { get; set; }

        /// <summary>
        /// 出入库类型
        /// </summary>
        public String InoutType { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public String VoucherNo { get; set; }

        /// <summary>
        /// 发票号
        /// </summary>
        public String InvoiceNo { get; set; }

        /// <summary>
        /// 出入库属性
        /// </summary>
        public String InoutProperty { get; set; }

        /// <summary>
        /// 缴税特征
        /// </summary>
        public String ChangeCode { get; set; }

        /// <summary>
        /// 仓库代码
        /// </summary>
        public String WarehouseID { get; set; }

        /// <summary>
        /// 接收仓库代码
        /// </summary>
        public String DWarehouseID { get; set; }

        /// <summary>
        /// 执行人
        /// </summary>
        public String ExeUser { get; set; }

        /// <summary>
        /// 收货状态
        /// </summary>
        public int RecvState { get; set; }

        /// <summary>
        /// 客户代码
        /// </summary>
        public String SupcustNo { get; set; }

        /// <summary>
        /// 总额
        /// </summary>
        public decimal? TotalAmt { get; set; }

        /// <summary>
        /// 税额
        /// </summary>
        public decimal? TaxAmt { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public String CheckStatus { get; set; }

        /// <summary>
        /// 单据日期
        /// </summary>
        public DateTime? Workdate { get; set; }

        /// <summary>
        /// 审核人
        /// </summary>
        public String Assessor { get; set; }

        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime? AssesTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// 创建仓库代码
        /// </summary>
        public String CreateWareID { get; set; }

        /// <summary>
        /// 已付金额
        /// </summary>
        public decimal? PaidAmt { get; set; }

        /// <summary>
        /// 支付折扣额
        /// </summary>
        public decimal? PayDiscAmt { get; set; }

        /// <summary>
        /// 未付额
        /// </summary>
        public decimal? UnPaidAmt { get; set; }

        /// <summary>
        /// 已付标志
        /// </summary>
        public String PaidFlag { get; set; }

        /// <summary>
        /// 运费
        /// </summary>
        public decimal? SendCost { get; set; }

        /// <summary>
        /// 源单号
        /// </summary>
        public string SourceNo { get; set; }

        public string ExtPicPath { get; set; }

        #region extra json data

        public string WarehouseIDName { get; set; }

        public string DWarehouseIDName { get; set; }

        public string AssessorName { get; set; }

        /// <summary>
        /// Exact, case-sensitive match: "Y" gives 已审核, "N" gives 待审核, and null, lowercase or any
        /// other code gives an empty string.
        /// </summary>
        public string CheckStatusDesc
        {
            get
            {
                if ("Y" == CheckStatus)
                {
                    return "已审核";
                }
                else if ("N" == CheckStatus)
                {
                    return "待审核";
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// True for every value except exactly "Y", so null, "N" and unrecognised codes all count
        /// as waiting, whereas CheckStatusDesc shows an empty string for those other codes.
        /// </summary>
        public bool IsWaitingChecking
        {
            get
            {
                if ("Y" == CheckStatus)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 单据属性描述
        /// </summary>
        public string InoutPropertyDesc
        {
            // Maps single-letter property codes case-sensitively; both "F" and "D" yield the same
            // 退货单 label, and null or any unlisted code yields an empty string.
            get
            {
                if (InoutProperty == "A")
                {
                    return "采购单";
                }
                else if (InoutProperty == "F")
                {
                    return "退货单";
                }
                else if (InoutProperty == "I")
                {
                    return "销售单";
                }
                else if (InoutProperty == "D")
                {
                    return "退货单";
                }
                else if (InoutProperty == "J")
                {
                    return "库存调整";
                }
                else if (InoutProperty == "G")
                {
                    return "库存调拨";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 区分销售单与采购单，收款单与付款单，财务应用需要
        /// </summary>
        public string SupCustFlag
        {
            get
            {
                // A null or empty InOutNo goes straight to null; otherwise the number needs at
                // least two characters, because Substring(0, 2) throws ArgumentOutOfRangeException
                // on a one-character value.
                if (!string.IsNullOrEmpty(this.InOutNo))
                {
                    // The first two characters are compared case-sensitively: for example "PI0001"
                    // or "RO0001" gives "S", and "SI0001" or "RS0001" gives "C".
                    switch (this.InOutNo.Substring(0, 2))
                    {
                        case "PI":
                        case "RO":
                            return "S";
                        case "SI":
                        case "RS":
                            return "C";
                    }
                }
                // Reached for an empty number and for any other prefix, such as lowercase "pi".
                return null;
            }
        }

        /// <summary>
        /// A null TotalAmt counts as 0, and the value is negated unless InoutProperty is exactly
        /// "A"; a null property is also negated. Example: TotalAmt 150 with "A" gives 150, with "I"
        /// gives -150.
        /// </summary>
        public decimal TotalAmtVal
        {
            get
            {
                decimal money = 0;
                if (this.TotalAmt.HasValue)
                {
                    money = this.TotalAmt.Value;
                }
                if (InoutProperty != "A")
                {
                    return -1 * money;
                }

                return money;
            }
        }

        /// <summary>
        /// Same null-as-zero and sign rule as TotalAmtVal, applied to PayDiscAmt; for example 5
        /// with "F" gives -5.
        /// </summary>
        public decimal PayDiscAmtVal
        {
            get
            {
                decimal money = 0;
                if (this.PayDiscAmt.HasValue)
                {
                    money = this.PayDiscAmt.Value;
                }
                if (InoutProperty != "A")
                {
                    return -1 * money;
                }

                return money;
            }
        }

        /// <summary>
        /// Same rule again for PaidAmt, so all three amounts carry one sign and subtract cleanly in
        /// PaidStatus.
        /// </summary>
        public decimal PaidAmtVal
        {
            get
            {
                decimal money = 0;
                if (this.PaidAmt.HasValue)
                {
                    money = this.PaidAmt.Value;
                }
                if (InoutProperty != "A")
                {
                    return -1 * money;
                }
                return money;
            }
        }


        /// <summary>
        /// 付款状态
        /// </summary>
        public string PaidStatus
        {
            get
            {
                // Because the three values share a sign, the absolute remainder equals that of the
                // raw amounts. Example: total 100, paid 60, discount 39.95 gives 0.05, which is
                // settled; total 100, paid 50, no discount gives 50, which is not. Overpayment
                // also leaves a positive remainder after Math.Abs, and all-null amounts give 0.
                decimal unPaidAmt = Math.Abs(this.TotalAmtVal - this.PaidAmtVal - this.PayDiscAmtVal);
                // The test is strictly greater than 0.1, so a remainder of exactly 0.1 still reads
                // as 已结清.
                if (unPaidAmt > 0.1m)
                {
                    return "未付清";
                }
                else
                {
                    return "已结清";
                }
            }
        }
        #endregion
    }
}
