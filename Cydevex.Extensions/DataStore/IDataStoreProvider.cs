namespace Cydevex.Extensions.DataStore;

/// <summary>Opens a data store.</summary>
public interface IDataStoreProvider
{
    IDataStore Open(bool writable);
}

/// <summary>An open data store; disposing it closes it.</summary>
public interface IDataStore : IDisposable
{
    /// <summary>The opened data.</summary>
    object Current { get; }
}
