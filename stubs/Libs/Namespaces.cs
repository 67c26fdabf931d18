// Stand-in for libraries whose namespaces the project only imports and never uses (SimpleJSON,
// SimpleJson, LuaInterface) and for engine namespaces imported the same way
// (UnityEngine.SceneManagement, UnityEngine.Events). A namespace exists only when it holds a
// type, so each holds an internal anchor type and nothing else.
namespace SimpleJSON
{
	internal static class NamespaceAnchor { }
}

namespace SimpleJson
{
	internal static class NamespaceAnchor { }
}

namespace LuaInterface
{
	internal static class NamespaceAnchor { }
}

namespace UnityEngine.SceneManagement
{
	internal static class NamespaceAnchor { }
}

namespace UnityEngine.Events
{
	internal static class NamespaceAnchor { }
}
