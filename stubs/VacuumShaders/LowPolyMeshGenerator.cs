// Replacement for the Low Poly Mesh Generator asset (VacuumShaders.LowPolyMeshGenerator): meshes,
// terrain chunks and collections of meshes become flat-shaded meshes, each triangle with three
// vertices of its own, coloured with the material's colour.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VacuumShaders.LowPolyMeshGenerator
{
    [System.Serializable]
    public class LowPolyMeshOptions { }

    [System.Serializable]
    public class LowPolyTerrainOptions
    {
        // The heightmap is cut into chunkCount by chunkCount chunks, one mesh each.
        public int chunkCount = 1;
    }

    public static class LowPolyMeshGenerator
    {
        public enum CONVERTION_INFO { SUCESS, Renderer_Is_Null, Mesh_Is_Null, Terrain_Data_Is_Null }
        public enum COMBINE_INFO { Meshes_Can_Be_Combined, No_Meshes_To_Combine, Mesh_Is_Null }

        // The MeshFilter's mesh, else the SkinnedMeshRenderer's.
        public static Mesh GenerateLowPolyMesh(Renderer renderer, out CONVERTION_INFO[] results, out string[] messages, LowPolyMeshOptions options)
        {
            MeshFilter filter = renderer == null ? null : renderer.GetComponent<MeshFilter>();
            Mesh source = filter != null && filter.sharedMesh != null ? filter.sharedMesh : (renderer as SkinnedMeshRenderer)?.sharedMesh;
            CONVERTION_INFO info = renderer == null ? CONVERTION_INFO.Renderer_Is_Null : source == null ? CONVERTION_INFO.Mesh_Is_Null : CONVERTION_INFO.SUCESS;
            results = new[] { info };
            messages = new[] { (renderer == null ? "" : renderer.name) + ": " + info };
            if (info != CONVERTION_INFO.SUCESS)
                return null;
            return FlatShade(source.name, source.triangles.Select(i => source.vertices[i]), ColorOf(renderer));
        }

        // One mesh per chunk; each vertex holds its place in the whole terrain.
        public static Mesh[] GenerateLowPolyTerrain(Terrain terrain, out CONVERTION_INFO[] results, out string[] messages, LowPolyTerrainOptions options)
        {
            if (terrain == null || terrain.terrainData == null)
            {
                results = new[] { CONVERTION_INFO.Terrain_Data_Is_Null };
                messages = new[] { "Terrain: " + results[0] };
                return null;
            }
            TerrainData data = terrain.terrainData;
            int res = data.heightmapResolution, count = options.chunkCount;
            float[,] heights = data.GetHeights(0, 0, res, res);
            Color color = terrain.materialTemplate != null ? terrain.materialTemplate.color : Color.white;
            List<Mesh> meshes = new List<Mesh>();
            for (int cz = 0; cz < count; cz++)
                for (int cx = 0; cx < count; cx++)
                {
                    List<Vector3> corners = new List<Vector3>();
                    for (int z = cz * (res - 1) / count; z < (cz + 1) * (res - 1) / count; z++)
                        for (int x = cx * (res - 1) / count; x < (cx + 1) * (res - 1) / count; x++)
                        {
                            Vector3 a = Point(data, heights, x, z), b = Point(data, heights, x, z + 1);
                            Vector3 c = Point(data, heights, x + 1, z + 1), d = Point(data, heights, x + 1, z);
                            corners.AddRange(new[] { a, b, c, a, c, d });
                        }
                    meshes.Add(FlatShade(terrain.name + "_" + cx + "_" + cz, corners, color));
                }
            results = meshes.Select(m => CONVERTION_INFO.SUCESS).ToArray();
            messages = meshes.Select(m => m.name + ": " + CONVERTION_INFO.SUCESS).ToArray();
            return meshes.ToArray();
        }

        static Vector3 Point(TerrainData data, float[,] heights, int x, int z)
        {
            int last = data.heightmapResolution - 1;
            return new Vector3(x * data.size.x / last, heights[z, x] * data.size.y, z * data.size.z / last);
        }

        public static COMBINE_INFO CanBeMeshesCombined(Transform collection)
        {
            MeshFilter[] filters = collection == null ? new MeshFilter[0] : collection.GetComponentsInChildren<MeshFilter>();
            if (filters.Length == 0)
                return COMBINE_INFO.No_Meshes_To_Combine;
            return filters.Any(f => f.sharedMesh == null) ? COMBINE_INFO.Mesh_Is_Null : COMBINE_INFO.Meshes_Can_Be_Combined;
        }

        // Every MeshFilter under the collection, flat-shaded and brought into the collection's
        // space, as one mesh; results and messages have one entry per MeshFilter, in order.
        public static Mesh GenerateLowPolyMeshesAndThenCombine(Transform collection, out CONVERTION_INFO[] results, out string[] messages, LowPolyMeshOptions options)
        {
            MeshFilter[] filters = collection.GetComponentsInChildren<MeshFilter>();
            CONVERTION_INFO[] infos = filters.Select(f => f.sharedMesh == null ? CONVERTION_INFO.Mesh_Is_Null : CONVERTION_INFO.SUCESS).ToArray();
            results = infos;
            messages = filters.Select((f, i) => f.name + ": " + infos[i]).ToArray();
            Mesh[] parts = filters.Where(f => f.sharedMesh != null).Select(f => FlatShade(f.name,
                f.sharedMesh.triangles.Select(i => collection.InverseTransformPoint(f.transform.TransformPoint(f.sharedMesh.vertices[i]))),
                ColorOf(f.GetComponent<Renderer>()))).ToArray();
            if (parts.Length == 0)
                return null;
            return new Mesh
            {
                name = collection.name + "_LowPoly",
                vertices = parts.SelectMany(m => m.vertices).ToArray(),
                triangles = Enumerable.Range(0, parts.Sum(m => m.vertices.Length)).ToArray(),
                colors = parts.SelectMany(m => m.colors).ToArray()
            };
        }

        static Color ColorOf(Renderer renderer)
        {
            return renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.color : Color.white;
        }

        // Each corner of each triangle becomes a vertex of its own.
        static Mesh FlatShade(string name, IEnumerable<Vector3> corners, Color color)
        {
            Vector3[] vertices = corners.ToArray();
            return new Mesh
            {
                name = name + "_LowPoly",
                vertices = vertices,
                triangles = Enumerable.Range(0, vertices.Length).ToArray(),
                colors = Enumerable.Repeat(color, vertices.Length).ToArray()
            };
        }
    }
}
