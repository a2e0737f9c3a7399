// Stand-ins for outside code the scripts only name: the Blur camera effect (UnityStandardAssets.ImageEffects), the
// HorizontalScrollSnap UI extension, and the namespaces Prime31, Fyber and UnityEngine.SocialPlatforms, which scripts
// import (`using`) but use nothing from; a namespace is seen from another assembly only through a type in it.
namespace UnityStandardAssets.ImageEffects
{
    public class Blur : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class HorizontalScrollSnap : MonoBehaviour { }
}

namespace Prime31
{
    public static class Prime31StandIn { }
}

namespace Fyber
{
    public static class FyberStandIn { }
}

namespace UnityEngine.SocialPlatforms
{
    public static class SocialPlatformsStandIn { }
}
