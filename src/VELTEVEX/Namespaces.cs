// Namespaces of the game's own code that its files import but that hold no type used by src/.

namespace AppFramework { }

namespace VELTEVEX.Helpers { }

namespace VELTEVEX.Modules.LocalNotificationModule { }

namespace VELTEVEX.Parsers { }

namespace VELTEVEX.ScriptableObjects { }

namespace VELTEVEX.Settings { }

namespace VELTEVEX.Tools { }

namespace VELTEVEX.ViewDataBinding { }
