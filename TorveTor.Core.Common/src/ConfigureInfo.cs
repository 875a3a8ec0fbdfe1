/*
 * Holds an account, defaulting to "0", and an empty product name.
 */
namespace TorveTor.Core.Common
{
    public class ConfigureInfo
    {
        public string Account { get; set; } = "0";
        public string ProductName { get; set; } = "";
    }
}
