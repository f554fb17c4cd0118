// Does Unity's part for the game: puts the GameObject "ProjectRoot" with its ProjectRoot
// component into the scene, runs the stand-in engine's frame loop at a fixed step for the
// number of seconds given on the command line (default 10), then quits the application.
using System.Globalization;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
const float Step = 1f / 30f;

Engine.AddToScene<ProjectRoot>("ProjectRoot");
for (int frame = 0; frame < seconds / Step; frame++)
{
    Engine.Tick(Step);
}
Application.Quit();
