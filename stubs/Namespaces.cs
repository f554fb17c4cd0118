// Stand-in for plug-in namespaces that the game imports but uses no type of: Kernys.Bson (BSON),
// DarkTonic.MasterAudio (Master Audio), Stores and GooglePlayGames.BasicApi (Google Play Games).
namespace Kernys.Bson
{
}

namespace DarkTonic.MasterAudio
{
}

namespace Stores
{
}

namespace GooglePlayGames.BasicApi
{
}
