namespace RaldeLin
{
    /// <summary>
    /// Category numbers that App.GoAppDetailPage passes to AppDetailPage. The store's own app is
    /// opened with the same category as the other callers use for it, so the title starts as
    /// "other" until the server's category arrives.
    /// </summary>
    public static class FormDetailTag
    {
        public const int ApplyHistory = App.Category_Other;
    }
}
