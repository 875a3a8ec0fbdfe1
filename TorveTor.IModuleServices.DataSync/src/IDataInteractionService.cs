/*
 * Declares a single parameterless call that activates the download data task.
 */
namespace TorveTor.IModuleServices.DataSync
{
    public interface IDataInteractionService
    {
       void ActivateDownloadDataTask();
    }
}
