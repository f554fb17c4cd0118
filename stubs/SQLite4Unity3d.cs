// Stand-in for the SQLite4Unity3d plug-in: only its namespace, so the game's
// `using SQLite4Unity3d;` stays. The real sqlite-net-pcl package (namespace SQLite,
// brought in by the build's global using) does the work.
namespace SQLite4Unity3d
{
}
