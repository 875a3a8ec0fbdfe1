namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>The order as a whole.</summary>
    public interface ICookbookService
    {
        /// <summary>Puts the order with this flow number on the pickup queue as ready (placed); true when stored.</summary>
        bool AddTableProcess(string flowNo, bool isFastFood);
    }
}
