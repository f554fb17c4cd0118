namespace VELTEVEX.Views
{
    /// <summary>
    /// A row of the store list, whichever prefab made it (StoreElementView,
    /// StorePackageElementView).
    /// </summary>
    public interface IStoreElementView
    {
        void Resubscribe();
        void ClearDisposables();
        void RefreshLanguage();
    }
}
