/*
 * Generic wrapper carrying one Data payload with a decimal Id and an optional LastId.
 */
namespace TorveTor.IModuleServices.DataSync.Extensions
{
    public class Package<T>
    {
        public decimal Id { get; set; }

        public decimal? LastId { get; set; }

        public T Data { get; set; }
    }
}
