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

        /// <summary>
        /// 开台使用（客人占用餐台）: the relay's KaiTai and ChangeDesk commands check it; the same right as OpenDesk.
        /// </summary>
        AtObUseGuest = OpenDesk,

        ChangeDesk = 23,

        EditDesk = 51
    }
}
