using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Models
{
    /// <summary>An order line as it goes to the printing of a settled bill; the first line carries all lines in Items.</summary>
    public class SendPosTranFlowHD : PosTranFlowHD
    {
        /// <summary>The line's order flow number (FlowNo).</summary>
        public string Flowno
        {
            get { return FlowNo; }
            set { FlowNo = value; }
        }

        /// <summary>The quantity to print (SaleQty).</summary>
        public decimal Qty
        {
            get { return SaleQty.GetValueOrDefault(); }
            set { SaleQty = value; }
        }

        /// <summary>How the line is priced; "A0" lines also count the quantities given with the queue numbers.</summary>
        public string PriceFlag { get; set; }

        public List<SendPosTranFlowHD> Items { get; set; }
    }
}
