/*
 * Checks a scene's runtime behaviour after Level(1): the frame-rate cap and its label, low-poly
 * mesh and terrain generation, mesh combining and its error path, and a skinned-mesh swap. Each
 * test reads the resulting objects by name or type, so the tests rely on the objects Rock, Ground
 * and CombinedProps being present after Level(1).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VacuumShaders.LowPolyMeshGenerator;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void FpsDisplayCapsTheRateAndShowsTheSmoothedFrameTime()
    {
        Level(1);
        Host.Run(2);
        Assert.Equal(60, Application.targetFrameRate);
        // 16.7 ms is 1000 / 60 = 16.67 rounded to one decimal, the frame time at the capped rate.
        Assert.Equal(new[] { "16.7 ms (60 fps)" }, GUI.labels);
    }

    [Fact]
    public void LowPolyMeshReplacesTheRenderersMeshAndMaterials()
    {
        Level(1);
        GameObject rock = GameObject.Find("Rock");
        Mesh mesh = rock.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(12, mesh.vertices.Length);
        // Indices 0 to 11 over 12 vertices make four triangles that share no vertex, each with its
        // own three corners.
        Assert.Equal(Enumerable.Range(0, 12), mesh.triangles);
        Assert.All(mesh.colors, c => Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 1), c));
        Assert.Same(rock.GetComponent<Runtime_LowPolyMesh>().vertexColorMaterial, rock.GetComponent<Renderer>().sharedMaterials.Single());
    }

    [Fact]
    public void LowPolyTerrainAddsAChildPerChunk()
    {
        Level(1);
        Transform ground = GameObject.Find("Ground").transform;
        Assert.Equal(4, ground.childCount);
        Mesh last = ground.GetChild(3).GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(24, last.vertices.Length);
        // Every vertex of the fourth chunk has x and z of at least 20, and its highest point sits
        // at y = 2.
        Assert.All(last.vertices, v => Assert.True(v.x >= 20 && v.z >= 20));
        Assert.Equal(2, last.vertices.Max(v => v.y));
        Assert.Same(ground.GetComponent<Runtime_LowPolyTerrain>().vertexColorMaterial, ground.GetChild(3).GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void MeshCombineJoinsTheCollectionInItsSpace()
    {
        Level(1);
        Mesh combined = GameObject.Find("CombinedProps").GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(24, combined.vertices.Length);
        Assert.Equal(6, combined.vertices.Max(v => v.x));
        Assert.Equal(9, combined.vertices.Max(v => v.z));
    }

    [Fact]
    public void MeshesThatCannotBeCombinedLogTheReasonAndAddNothing()
    {
        Level(1);
        List<string> errors = new List<string>();
        // Only error-level messages are collected, and the handler is removed after the frame so
        // it does not outlive this test.
        Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
        Application.logMessageReceived += onLog;
        GameObject empty = new GameObject("Empty");
        GameObject noMesh = new GameObject("NoMesh");
        new GameObject("Part").transform.parent = noMesh.transform;
        noMesh.transform.GetChild(0).gameObject.AddComponent<MeshFilter>();
        // One collection has no children at all, while the other has a child MeshFilter with no
        // mesh assigned, so each hits a different failure.
        empty.AddComponent<Runtime_MeshCombine>().meshfilterCollection = empty.transform;
        noMesh.AddComponent<Runtime_MeshCombine>().meshfilterCollection = noMesh.transform;
        Host.Frame();
        Application.logMessageReceived -= onLog;
        // The expected order matches the order the two components were added, and neither failing
        // combine leaves a MeshFilter on its object.
        Assert.Equal(new[] { "No_Meshes_To_Combine", "Mesh_Is_Null" }, errors);
        Assert.Null(empty.GetComponent<MeshFilter>());
        Assert.Null(noMesh.GetComponent<MeshFilter>());
    }

    [Fact]
    public void SceneSetupSwapsTheSkinnedMesh()
    {
        Level(1);
        SceneSetup setup = Find<SceneSetup>();
        // Same rather than Equal: the renderer must hold the exact mesh instance kept in
        // setup.mesh.
        Assert.Same(setup.mesh, setup.renderer.sharedMesh);
    }
}
