/*
 * Holds one name/value pair as two strings with an int Id.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class SysInfo
    {
        public int Id { get; set; }
        public string PName { get; set; }
        public string PValue { get; set; }
    }
}
