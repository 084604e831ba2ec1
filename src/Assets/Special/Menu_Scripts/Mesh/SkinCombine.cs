/*
 * Merges every skinned mesh under this object into one SkinnedMeshRenderer on this object at
 * Start, keeping each source's bones and materials. The source renderers' GameObjects are
 * destroyed after their data is copied. Bone lists are joined end to end, so each source's bone
 * weights are shifted by the number of bones that come before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinCombine : MonoBehaviour
{
    void Start()
    {
        SkinnedMeshRenderer[] aSkin = GetComponentsInChildren<SkinnedMeshRenderer>();

        List< Transform > aBones = new List< Transform >();
        List< BoneWeight > aWeights = new List< BoneWeight >();
        List< CombineInstance > aCombineInstance = new List< CombineInstance >();
        List< Material > aMaterials = new List< Material >();
        
        int aBoneCount = 0;
        for ( int i = 0; i < aSkin.Length; i++ )
        {
            SkinnedMeshRenderer aRenderer = aSkin[ i ];
            foreach ( BoneWeight weight in aRenderer.sharedMesh.boneWeights )
            {
                BoneWeight aWeight = weight;
                // Example: if the first renderer has 20 bones, a weight in the second renderer
                // that points at its bone 3 becomes index 23 in the merged list. A bone used by
                // two renderers is listed twice, once for each.
                aWeight.boneIndex0 += aBoneCount;
                aWeight.boneIndex1 += aBoneCount;
                aWeight.boneIndex2 += aBoneCount;
                aWeight.boneIndex3 += aBoneCount;
                aWeights.Add(aWeight);
            }
            aBoneCount += aRenderer.bones.Length;
            
            foreach ( Transform aBone in aRenderer.bones )
            {
                aBones.Add(aBone);
            }
            
            foreach ( Material aMaterial in aRenderer.materials )
            {
                aMaterials.Add(aMaterial);
            }
            
            CombineInstance aCombine = new CombineInstance();
            aCombine.mesh = aRenderer.sharedMesh;
            // Vertices are baked into world space by this matrix. The bind poses below are each
            // bone's current world-to-local matrix to match.
            aCombine.transform = aRenderer.transform.localToWorldMatrix;
            // Destroy is deferred to the end of the frame, so the renderer's data stays readable
            // for the rest of Start.
            aCombineInstance.Add(aCombine);
            
            // Let the object die
            Destroy( aRenderer.gameObject );
        }

        List< Matrix4x4 > aPoses = new List< Matrix4x4 >();
        for ( int i = 0; i < aBones.Count; i++ )
        {
            aPoses.Add(aBones[ i ].worldToLocalMatrix);
        }

        SkinnedMeshRenderer aSMR = gameObject.AddComponent< SkinnedMeshRenderer >();
        aSMR.sharedMesh = new Mesh();
        // The arguments merge all sources into one submesh and apply each instance's matrix.
        aSMR.sharedMesh.CombineMeshes( aCombineInstance.ToArray(), true, true );
        aSMR.bones = aBones.ToArray();
        aSMR.sharedMesh.boneWeights = aWeights.ToArray();
        aSMR.sharedMesh.bindposes = aPoses.ToArray();
        aSMR.materials = aMaterials.ToArray();
        aSMR.sharedMesh.RecalculateBounds();
    }
}
