// Stand-in for the Unity engine: namespaces that src files import but use nothing from
// (UnityEngine.SceneManagement, UnityEngine.Serialization). A namespace exists for the compiler only
// through a type in it, hence one internal marker type each.
namespace UnityEngine.SceneManagement
{
	internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
	internal static class NamespaceMarker { }
}
