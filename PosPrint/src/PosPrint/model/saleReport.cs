/*
 * Receives a sales or no-pay report from JSON: Statistics holds the summary, and Data holds the
 * per-item rows under either of two JSON names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PosPrint.model
{
	public class saleReport
	{
		[JsonProperty("summaryData")] // as GetSaleStatisticsReport names it
		public Statistics Statistics { get; set; }
		[JsonProperty("noPayDatas")]
		public List<Data> Data { get; set; }
		/// <summary>
		/// Json.NET writes to this private, write-only property because of its attribute, so
		/// "tranFlowHDDetail" rows also land in Data. If both names appear, the one read last wins.
		/// </summary>
		[JsonProperty("tranFlowHDDetail")] // as GetNoPayReport names the rows
		private List<Data> NoPayRows { set { Data = value; } }
	}

	public class Statistics
	{
		public decimal Qty { get; set; }
		public string Amt { get; set; }
		public decimal Proportion { get; set; }
	}
	public class Data
	{
		public string Pluno { get; set; }
		public string PluName { get; set; }
		public decimal Qty { get; set; }
		public decimal Amt { get; set; }
		public decimal Proportion { get; set; }
	}

}
