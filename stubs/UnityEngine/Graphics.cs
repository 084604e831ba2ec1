// Stands in for Unity 4's UnityEngine graphics: Renderer, SkinnedMeshRenderer, Material, Shader, Texture, Texture2D,
// RenderTexture, TextureFormat, FilterMode, TextureWrapMode, Mesh, CombineInstance, BoneWeight, Camera, Light, Font,
// ParticleEmitter, ParticleSystem. They hold values and draw nothing (Texture2D keeps its pixels, writes real PNGs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Renderer.material here hands back the shared material itself, creating one only when none is
    /// set; Unity instead makes a per-renderer copy of the shared material on first access, so an
    /// edit here also changes every other user of the same material.
    /// </summary>
    public class Renderer : Component
    {
        Material[] mMaterials = { null };
        public Material sharedMaterial { get => mMaterials.Length > 0 ? mMaterials[0] : null; set { if (mMaterials.Length == 0) mMaterials = new Material[1]; mMaterials[0] = value; } }
        public Material material { get => sharedMaterial ??= new Material(null); set => sharedMaterial = value; }
        public Material[] materials { get => (Material[])mMaterials.Clone(); set => mMaterials = (Material[])value.Clone(); }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// Find builds a new Shader for any name, even one that exists nowhere; Unity's Shader.Find
        /// gives null when no shader of that name is found.
        /// </summary>
        public static Shader Find(string iName) => new Shader { name = iName };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
        internal Material() { }
        public Material(Shader iShader) { shader = iShader; }
        internal Shader shader;
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => mOffsets["_MainTex"] = value; }
        public Vector2 GetTextureOffset(string iName) => mOffsets.TryGetValue(iName, out Vector2 v) ? v : new Vector2(0f, 0f);
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class RenderTexture : Texture { }

    public class Texture2D : Texture
    {
        Color32[] mPixels;
        internal Texture2D() : this(2, 2) { }
        public Texture2D(int iWidth, int iHeight) : this(iWidth, iHeight, TextureFormat.ARGB32, true) { }
        public Texture2D(int iWidth, int iHeight, TextureFormat iFormat, bool iMipmap) { Resize(iWidth, iHeight); }

        void Resize(int w, int h) { width = w; height = h; mPixels = new Color32[Math.Max(0, w * h)]; }
        // width/height may have been set from outside: the pixels follow the size.
        Color32[] Px => mPixels.Length == width * height ? mPixels : mPixels = new Color32[Math.Max(0, width * height)];

        public Color32[] GetPixels32() => (Color32[])Px.Clone();
        public void SetPixels32(Color32[] iColors) { if (iColors.Length == Px.Length) Array.Copy(iColors, mPixels, iColors.Length); }

        public Color[] GetPixels()
        {
            Color[] r = new Color[Px.Length];
            for (int i = 0; i < r.Length; i++) { Color32 c = mPixels[i]; r[i] = new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
            return r;
        }

        public void SetPixels(Color[] iColors)
        {
            byte B(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
            for (int i = 0; i < Math.Min(iColors.Length, Px.Length); i++)
                mPixels[i] = new Color32(B(iColors[i].r), B(iColors[i].g), B(iColors[i].b), B(iColors[i].a));
        }

        /// <summary>
        /// Apply does nothing here because there is no GPU copy; Unity uploads the pixels set since
        /// the last Apply.
        /// </summary>
        public void Apply() { }
        public void ReadPixels(Rect iSource, int iDestX, int iDestY) { } // nothing is drawn, so the screen is blank

        // Takes the size from a PNG header; the picture itself is not decoded (pixels stay blank).
        public bool LoadImage(byte[] iData)
        {
            // Only PNG data passes this check, so JPG bytes make it return false, while Unity's
            // LoadImage decodes JPG as well as PNG.
            if (iData == null || iData.Length < 24 || iData[0] != 0x89 || iData[1] != (byte)'P') return false;
            int I(int o) => iData[o] << 24 | iData[o + 1] << 16 | iData[o + 2] << 8 | iData[o + 3];
            Resize(I(16), I(20));
            return true;
        }

        public byte[] EncodeToPNG()
        {
            int w = width, h = height;
            Color32[] p = Px;
            MemoryStream aRaw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(aRaw, CompressionLevel.Fastest, true))
                for (int y = h - 1; y >= 0; y--)   // Unity's rows go bottom-up, PNG's top-down
                {
                    z.WriteByte(0);
                    for (int x = 0; x < w; x++) { Color32 c = p[y * w + x]; z.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
                }
            MemoryStream o = new MemoryStream();
            o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            void Chunk(string iType, byte[] iData)
            {
                byte[] t = System.Text.Encoding.ASCII.GetBytes(iType);
                Be(o, (uint)iData.Length);
                uint crc = 0xFFFFFFFF;
                foreach (byte[] part in new[] { t, iData })
                    foreach (byte b in part)
                    {
                        crc ^= b;
                        for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                    }
                o.Write(t, 0, 4); o.Write(iData, 0, iData.Length); Be(o, ~crc);
            }
            MemoryStream aHead = new MemoryStream();
            Be(aHead, (uint)w); Be(aHead, (uint)h);
            aHead.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk("IHDR", aHead.ToArray());
            Chunk("IDAT", aRaw.ToArray());
            Chunk("IEND", new byte[0]);
            return o.ToArray();
        }

        static void Be(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        public Rect[] PackTextures(Texture2D[] iTextures, int iPadding) => PackTextures(iTextures, iPadding, 2048);

        // Shelf packing into the smallest power-of-two square that holds them (at most iMaxSize); rects are 0..1 UVs.
        public Rect[] PackTextures(Texture2D[] iTextures, int iPadding, int iMaxSize)
        {
            // Textures that do not fit in iMaxSize are cut off at the atlas edge here, while Unity
            // scales them down so that all of them fit.
            int aSize = 32;
            int[] px = new int[iTextures.Length], py = new int[iTextures.Length];
            for (; ; aSize *= 2)
            {
                int x = 0, y = 0, aRow = 0;
                bool aFits = true;
                for (int i = 0; i < iTextures.Length && aFits; i++)
                {
                    Texture2D t = iTextures[i];
                    if (x + t.width > aSize) { x = 0; y += aRow + iPadding; aRow = 0; }
                    px[i] = x; py[i] = y;
                    x += t.width + iPadding; aRow = Math.Max(aRow, t.height);
                    aFits = t.width <= aSize && y + t.height <= aSize;
                }
                if (aFits || aSize >= iMaxSize) break;
            }
            Resize(aSize, aSize);
            Rect[] r = new Rect[iTextures.Length];
            for (int i = 0; i < iTextures.Length; i++)
            {
                Texture2D t = iTextures[i];
                for (int y = 0; y < t.height && py[i] + y < aSize; y++)
                    for (int x = 0; x < t.width && px[i] + x < aSize; x++) mPixels[(py[i] + y) * aSize + px[i] + x] = t.Px[y * t.width + x];
                r[i] = new Rect(px[i] / (float)aSize, py[i] / (float)aSize, t.width / (float)aSize, t.height / (float)aSize);
            }
            return r;
        }
    }

    public struct BoneWeight
    {
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        int mVertexCount;
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int subMeshCount { get; set; } = 1;
        public int vertexCount => Math.Max(mVertexCount, uv.Length);

        // Joins the meshes' per-vertex data (uv, bone weights) and counts; nothing is drawn.
        public void CombineMeshes(CombineInstance[] iCombine, bool iMergeSubMeshes, bool iUseMatrices)
        {
            List<Vector2> aUv = new List<Vector2>();
            List<BoneWeight> aWeights = new List<BoneWeight>();
            int aCount = 0, aSubs = 0;
            foreach (CombineInstance c in iCombine)
            {
                if (c.mesh == null) continue;
                aUv.AddRange(c.mesh.uv); aWeights.AddRange(c.mesh.boneWeights);
                aCount += c.mesh.vertexCount; aSubs += c.mesh.subMeshCount;
            }
            uv = aUv.ToArray(); boneWeights = aWeights.ToArray();
            mVertexCount = aCount; subMeshCount = iMergeSubMeshes ? 1 : aSubs;
        }

        /// <summary>
        /// Empty here; Unity recomputes the mesh bounds from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }

    public class Camera : Behaviour
    {
        float mAspect = -1f;
        internal float mOrthographicSize = 1f;
        public bool isOrthoGraphic { get; set; }
        public float aspect { get => mAspect > 0f ? mAspect : Screen.width / (float)Screen.height; set => mAspect = value; }

        // An orthographic view looking down z (rotation ignored): the screen's height spans 2 * orthographicSize.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            // isOrthoGraphic is never read, so perspective cameras map points like orthographic
            // ones; Unity projects a perspective camera's points through its field of view.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x * 2f - 1f) * mOrthographicSize * aspect, c.y + (p.y * 2f - 1f) * mOrthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (mOrthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                ((p.y - c.y) / mOrthographicSize + 1f) * 0.5f * Screen.height, p.z - c.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Font : Object
    {
        /// <summary>
        /// Empty here; Unity adds the characters to the font's texture.
        /// </summary>
        public void RequestCharactersInTexture(string iCharacters, int iSize) { }
    }

    public class ParticleEmitter : Component
    {
        internal int mEmitted;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        /// <summary>
        /// Emit only counts the particles; Unity actually spawns them.
        /// </summary>
        public void Emit(int iCount) => mEmitted += iCount;
    }

    public sealed class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
    }
}
