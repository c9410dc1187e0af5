// Stand-in namespaces that the game's scripts only name in a using directive: UnityEngine.AI,
// DG.Tweening.Plugins.Options, XF and DigitalRuby.RainMaker. They hold nothing the scripts use.
namespace UnityEngine.AI { internal class Placeholder { } }
namespace DG.Tweening.Plugins.Options { internal class Placeholder { } }
namespace XF { internal class Placeholder { } }
namespace DigitalRuby.RainMaker { internal class Placeholder { } }
