/*
 * Builds a single Mesh from a Skeleton; Scale is set-only, so it cannot be read back here.
 */
using UnityEngine;

namespace Spine.Unity.MeshGeneration
{
    public interface ISimpleMeshGenerator
    {
        float Scale { set; }

        Mesh GenerateMesh (Skeleton skeleton);
        Mesh LastGeneratedMesh { get; }
    }
}
