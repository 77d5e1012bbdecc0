// Stand-in for UnityEngine.SceneManagement: the game imports it but uses nothing in it (it never loads a scene).
// A namespace only exists in a compiled assembly through a type, so it holds one internal marker.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker { }
}
