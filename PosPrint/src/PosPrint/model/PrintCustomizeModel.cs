/*
 * Describes a customised print layout. PrintCustomizeModel names a printer and holds CustomizeList
 * entries, each giving a label, value, font size, separator style and alignment. pScInfo is a
 * separate name/value parameter record.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PosPrint.model
{
    public class PrintCustomizeModel
	{
		public PrintCustomizeModel()
		{
			PrinterName = string.Empty;
			customizeLists = new List<CustomizeList>();
		}
		public string PrinterName { get; set; }
		public List<CustomizeList> customizeLists { get; set; }
	}

	public class CustomizeList
	{
		public CustomizeList()
		{
			label = string.Empty;
			value = string.Empty;
			// Until overwritten, an entry uses size 9, "N" and "left", and its label and value are
			// empty rather than null.
			size = 9;
			spLineStyle = "N";
			alignment = "left";
		}
		public string label { get; set; }
		public string value { get; set; }
		public int size { get; set; }
		public string spLineStyle { get; set; }
		public string alignment { get; set; }
	}

	/// <summary>
	/// 参数类
	/// </summary>
	public class pScInfo
	{
		public int Id { get; set; }
		public int TId { get; set; }
		public int? TAccount { get; set; }
		public string WarehouseId { get; set; }
		public string PName { get; set; }
		public string PValue { get; set; }
		public string Remark { get; set; }
	}
}
