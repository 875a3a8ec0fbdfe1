/*
 * Bundles one member card with a single card flow record and one info log entry.
 */
namespace TorveTor.IModuleServices.DataSync.Models
{
    public class MbCardData
    {
        public MbCard mbCard { get; set; }

        public MbCardFlow CardFlow { get; set; }

        public MbInfoLog mbInfoLog { get; set; }

    }
}
