using System;
using Melsatra;
using UnityEngine;
using VELTEVEX.Services;

/// <summary>
/// The game started the way the host starts it (ProjectRoot put into the scene, frames run), in a
/// data folder of its own. The start goes as far as the stand-in scene lets it: through the
/// database, the services, the user data and the update timer, up to the character pools.
/// </summary>
public sealed class GameSession : IDisposable
{
    public const float Step = 1f / 30f;

    private readonly DataFolder _dataFolder;

    public GameSession(string folder = null)
    {
        _dataFolder = new DataFolder(folder);
        Engine.Reset();
        Root = Engine.AddToScene<ProjectRoot>("ProjectRoot");
        Run(3f);
    }

    public string Folder { get { return _dataFolder.Folder; } }

    public ProjectRoot Root { get; private set; }

    public IUserService UserService { get { return SC.Resolve<IUserService>(); } }

    public void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += Step)
        {
            Engine.Tick(Step);
        }
    }

    /// <summary>
    /// Quits as the host does (the game saves), and leaves the data folder in place.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
        Root.Database.Disconnect();
        Engine.Reset();
    }

    public void Dispose()
    {
        if (Root.Database.Connection != null)
        {
            Root.Database.Disconnect();
        }
        Engine.Reset();
        _dataFolder.Dispose();
    }
}
