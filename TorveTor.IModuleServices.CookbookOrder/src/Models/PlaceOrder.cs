/*
 * Plain data object pairing a FlowNo string with two boolean switches.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PlaceOrder
    {
        public string FlowNo { get;set; }

        public bool IsInclude { get; set; }

        public bool IsConfirm { get; set; }


    }

}
