// Namespaces of the framework that the game's files import but that hold no type used by src/.

namespace Melsatra.SoundService { }
