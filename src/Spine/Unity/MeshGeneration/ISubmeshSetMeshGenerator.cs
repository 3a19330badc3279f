/*
 * Builds mesh and materials from one range of submesh instructions, between startSubmesh and
 * endSubmesh, with optional normals.
 */
using Spine;
using UnityEngine;

namespace Spine.Unity.MeshGeneration {
    public interface ISubmeshSetMeshGenerator
    {
        MeshAndMaterials GenerateMesh (ExposedList<SubmeshInstruction> instructions, int startSubmesh, int endSubmesh);

        bool GenerateNormals { get; set; }
    }
}
