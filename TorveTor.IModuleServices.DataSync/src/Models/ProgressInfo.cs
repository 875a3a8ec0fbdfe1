/*
 * Pairs a status message with an int Percentage, and nothing limits it to 0 to 100.
 */
namespace TorveTor.IModuleServices.DataSync.Models
{
    public class ProgressInfo
    {
        public string Message { get; set; }
        public int Percentage { get; set; }
    }
}
