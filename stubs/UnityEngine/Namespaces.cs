// Stand-in for Unity namespaces the code imports with `using` but takes nothing from.
namespace UnityEngine.Analytics
{
	internal static class NamespaceAnchor { }
}

namespace UnityEngine.Experimental.Director
{
	internal static class NamespaceAnchor { }
}
