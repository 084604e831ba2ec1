/*
 * Merges every skinned mesh under this object into one SkinnedMeshRenderer at Start and bakes each
 * source's main texture into a single atlas, so the result draws with one Diffuse material. Bones
 * are joined end to end with shifted weights, and the meshes are combined into one submesh. The
 * textures are then packed, and every vertex UV is remapped into its source's rectangle of the
 * atlas. A source with no main texture adds a blank 1×1 texture, so texture index k still matches
 * mesh k.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinnedMeshCombiner : MonoBehaviour
{
    void Start()
    {
        SkinnedMeshRenderer[] aSkin = GetComponentsInChildren< SkinnedMeshRenderer >();
        
        List< Transform > aBones = new List< Transform >();
        List< BoneWeight > aWeights = new List< BoneWeight >();
        List< CombineInstance > aCombineInstance = new List< CombineInstance >();
        List< Texture2D > aTextures = new List< Texture2D >();
        
        int aSubmeshCount = 0;
        foreach ( SkinnedMeshRenderer aRenderer in aSkin )
        {
            aSubmeshCount += aRenderer.sharedMesh.subMeshCount;
        }
        
        // Sized by the total submesh count but filled once per renderer at index i. It holds each
        // source's vertex count for the UV pass below.
        int[] aVertexAmount = new int[ aSubmeshCount ];
        int aBoneCount = 0;
        
        for ( int i = 0; i < aSkin.Length; i++ )
        {
            SkinnedMeshRenderer aRenderer = aSkin[ i ];
            foreach ( BoneWeight weight in aRenderer.sharedMesh.boneWeights )
            {
                BoneWeight aWeight = weight;
                // Example: after a first renderer with 20 bones, the second renderer's bone 3
                // becomes index 23.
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
            
            if ( aRenderer.material.mainTexture != null )
            {
                aTextures.Add( aRenderer.renderer.material.mainTexture as Texture2D );
            }
            else
            {
                aTextures.Add( new Texture2D( 1, 1 ) );
            }
            
            CombineInstance aCombine = new CombineInstance();
            aCombine.mesh = aRenderer.sharedMesh;
            aVertexAmount[ i ] = aCombine.mesh.vertexCount;
            // Vertices end up in world space, which is why the bind poses use each bone's
            // world-to-local matrix.
            aCombine.transform = aRenderer.transform.localToWorldMatrix;
            aCombineInstance.Add(aCombine);
            
            // Let the object die
            Destroy( aRenderer.gameObject );
        }

        List< Matrix4x4 > aPoses = new List< Matrix4x4 >();
        for ( int i = 0; i < aBones.Count; i++ )
        {
            aPoses.Add(aBones[ i ].worldToLocalMatrix);
        }
        
        SkinnedMeshRenderer aMeshRenderer = gameObject.AddComponent< SkinnedMeshRenderer >();
        aMeshRenderer.sharedMesh = new Mesh();
        aMeshRenderer.sharedMesh.CombineMeshes( aCombineInstance.ToArray(), true, true );
        
        // PackTextures grows the atlas from 128×128 as needed. It returns one normalized rectangle
        // per input in input order, so aUVs[k] belongs to renderer k.
        Texture2D aTexture = new Texture2D( 128, 128 );
        Rect[] aUVs = aTexture.PackTextures( aTextures.ToArray(), 0 );
        
        Vector2[] aAtlasUV = aMeshRenderer.sharedMesh.uv;
        Vector2[] aUVs2 = new Vector2[ aAtlasUV.Length ];
        int aCurrentTexture = 0;
        int aVertByAmount = 0;
        
        // CombineMeshes places vertices source by source, so a running offset tells which source
        // each vertex came from. Example: with 100 and 50 vertices, vertices 0–99 use rectangle 0;
        // at i = 100 the offset becomes 100 and vertices 100–149 use rectangle 1.
        for ( int i = 0; i < aUVs2.Length; i++ )
        {
            if (i >= aVertexAmount[aCurrentTexture] + aVertByAmount )
            {
                aVertByAmount += aVertexAmount[ aCurrentTexture ];
                ++aCurrentTexture;
            }
            // Lerp maps a 0..1 UV into the rectangle. For example, u = 0.5 with xMin 0.25 and xMax
            // 0.75 gives 0.5. Mathf.Lerp clamps its factor, so a UV outside 0..1 lands on the
            // rectangle's edge.
            aUVs2[ i ].x = Mathf.Lerp( aUVs[ aCurrentTexture ].xMin, aUVs[ aCurrentTexture ].xMax, aAtlasUV[ i ].x );
            aUVs2[ i ].y = Mathf.Lerp( aUVs[ aCurrentTexture ].yMin, aUVs[ aCurrentTexture ].yMax, aAtlasUV[ i ].y );
        }
        
        Material aMat = new Material( Shader.Find( "Diffuse" ) );
        aMat.mainTexture = aTexture;
        
        // The remapped UVs replace the merged ones, and one new material holding the atlas covers
        // the whole mesh.
        aMeshRenderer.sharedMesh.uv = aUVs2;
        aMeshRenderer.sharedMaterial = aMat;
        
        aMeshRenderer.bones = aBones.ToArray();
        aMeshRenderer.sharedMesh.boneWeights = aWeights.ToArray();
        aMeshRenderer.sharedMesh.bindposes = aPoses.ToArray();
        aMeshRenderer.sharedMesh.RecalculateBounds();
    }
}
