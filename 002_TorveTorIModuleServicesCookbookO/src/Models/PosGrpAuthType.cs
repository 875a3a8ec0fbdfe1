namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Values are permission codes and are not sequential, so keep each number fixed.
    /// </summary>
    public enum PosGrpAuthType
    {
        /// <summary>
        /// Checked through ITsGroupsService.IsAuth together with a group ID.
        /// </summary>
        SettleAccounts = 1,

        OpenDesk = 21,

        ChangeDesk = 23,

        EditDesk = 51
    }
}
