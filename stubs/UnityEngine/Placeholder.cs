// Stand-in for Unity: placeholder so the project builds.
namespace UnityEngine { }
