// Stand-in for UnityEngine.Font (Unity 5): a named font; there are no glyphs.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Material material { get; set; }
	}
}
