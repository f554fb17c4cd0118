namespace Melsatra.Data
{
    /// <summary>
    /// The writes kept back since the last commit; Commit writes them to the database.
    /// </summary>
    public interface IUnitOfWork
    {
        void Commit();
    }
}
