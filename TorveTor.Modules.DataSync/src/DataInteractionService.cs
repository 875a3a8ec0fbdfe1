/*
 * Implements IDataInteractionService with one parameterless method, ActivateDownloadDataTask, and
 * keeps no fields or other state shared between calls.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.DataSync;
using TorveTor.IModuleServices.ThirdAssistant;
using Newtonsoft.Json;

namespace TorveTor.Modules.DataSync.Domain
{
    public class DataInteractionService : IDataInteractionService 
    {
        public void ActivateDownloadDataTask()
        {
            while (true)
            {
                
            }
        }
    }
}
