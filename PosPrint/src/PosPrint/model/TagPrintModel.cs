namespace PosPrint.model
{
    /// <summary>
    /// Label (tag) print data. PrintSetting only declares a field of this type and never reads
    /// or sets a member, so it has none.
    /// </summary>
    public class TagPrintModel
    {
    }
}
