namespace Melsatra.Data
{
    /// <summary>
    /// Marks a row class of the database (a sqlite-net table mapping), so that it can be written
    /// through IDataAccessObjectExtensionMethods.
    /// </summary>
    public interface IDataAccessObject
    {
    }
}
