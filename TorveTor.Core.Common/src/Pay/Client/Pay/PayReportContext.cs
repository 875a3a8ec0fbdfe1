namespace TorveTor.Core.Common.Pay.Client.Pay
{
    /// <summary>
    /// What PayReportClient posts (as JSON in the "context" field) for a report; DogNo also
    /// goes into the report address.
    /// </summary>
    public class PayReportContext
    {
        /// <summary>
        /// 授权码 (dog number, "tAccount-warehouseId")
        /// </summary>
        public string DogNo { get; set; }
    }
}
