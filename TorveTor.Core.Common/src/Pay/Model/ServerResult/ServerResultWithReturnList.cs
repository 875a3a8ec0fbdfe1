/*
 * Extends ServerResult<T> with a ReturnList element holding Data groups of Row items of type
 * DataT, for replies shaped ServerResult/ReturnList/Data/Row. The constructor creates exactly one
 * Data group, and AddRowData and GetRowList only touch that first group.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.ServerResult
{
    /// <summary>
    /// The Server Result Model with a return list Data Row.
    /// </summary>
    [XmlRoot("ServerResult", Namespace = "", IsNullable = false)]
    public class ServerResultWithReturnList<T, DataT> : ServerResult<T>
    {
        public ServerResultWithReturnList()
        {
            ReturnList = new ServerResultReturnList();
            ReturnList.DataRows = new List<ServerResultReturnListDataRow>();
            ReturnList.DataRows.Add(new ServerResultReturnListDataRow());
            // This seeds one empty Data group so that DataRows[0] exists for AddRowData and
            // GetRowList.
            ReturnList.DataRows[0].Row = new List<DataT>();
        }

        [XmlElement("ReturnList")]
        public ServerResultReturnList ReturnList { get; set; }

        /// <summary>
        /// 把数据行加入ReturnList
        /// </summary>
        public void AddRowData(DataT row)
        {
            // Two added rows serialize as one Data element containing two Row elements.
            ReturnList.DataRows[0].Row.Add(row);
        }
        
        /// <summary>
        /// 获取数据行集合
        /// </summary>
        public List<DataT> GetRowList()
        {
            // The live list is returned, so changes made to it change this result.
            return ReturnList.DataRows[0].Row;
        }

        public class ServerResultReturnList
        {
            [XmlElement("Data")]
            public List<ServerResultReturnListDataRow> DataRows { get; set; }
        }
        public class ServerResultReturnListDataRow
        {
            [XmlElement("Row")]
            public List<DataT> Row { get; set; }
        }
    }
}
