using System;
using System.IO;

/// <summary>
/// A data folder of the test's own: VELTEVEX_DATA names it until disposed, then the folder goes
/// and VELTEVEX_DATA names what it named before.
/// </summary>
public sealed class DataFolder : IDisposable
{
    private readonly string _previousData;

    public DataFolder(string folder = null)
    {
        _previousData = Environment.GetEnvironmentVariable("VELTEVEX_DATA");
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "veltevex-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("VELTEVEX_DATA", Folder);
    }

    public string Folder { get; private set; }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("VELTEVEX_DATA", _previousData);
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }
}
