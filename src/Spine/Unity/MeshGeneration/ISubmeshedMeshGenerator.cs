/*
 * Two-step generator: GenerateInstruction reads a Skeleton into a SubmeshedMeshInstruction, which
 * GenerateMesh then turns into mesh and materials; Separators lists slots.
 */
using Spine;
using System.Collections.Generic;

namespace Spine.Unity.MeshGeneration
{
    public interface ISubmeshedMeshGenerator
    {
        SubmeshedMeshInstruction GenerateInstruction (Skeleton skeleton);
        MeshAndMaterials GenerateMesh (SubmeshedMeshInstruction wholeMeshInstruction);
        List<Slot> Separators { get; }
    }
}
