// Namespaces that the game's files import and never use: an empty declaration each. Three name libraries
// the game was built with (an audio manager, a JSON reader, an analytics plug-in); the others are the
// game's own.
namespace DarkTonic.MasterAudio { }
namespace JsonFx.Json { }
namespace ReYunPlugin { }
namespace system { }
namespace UI { }
namespace UI.Alert { }
namespace HotFix_UI { }
namespace Assets.Scripts.Common { }
namespace GamePlatform { }
