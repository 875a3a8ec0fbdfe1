/*
 * Declares one call that binds a PosBindDef and returns an untyped ServiceResult.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.DataSync.Models;

namespace TorveTor.IModuleServices.DataSync
{
    public interface IPosDefService
    {
        ServiceResult BindPosDef(PosBindDef posDef);
    }
}
