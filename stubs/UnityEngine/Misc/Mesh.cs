// Stand-in for UnityEngine.Mesh (Unity 5): no geometry is kept.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
	}
}
