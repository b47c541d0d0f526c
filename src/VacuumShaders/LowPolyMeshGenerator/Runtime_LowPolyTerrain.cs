/*
 * At Start, converts the target terrain into low-poly meshes through LowPolyMeshGenerator and logs
 * any messages as warnings. Each mesh becomes a child object named after the mesh and is rendered
 * with the vertex color material.
 */
using UnityEngine;

namespace VacuumShaders.LowPolyMeshGenerator
{
	[AddComponentMenu("VacuumShaders/Low Poly Mesh Generator/Example/Runtime Low Poly Terrain")]
	public class Runtime_LowPolyTerrain : MonoBehaviour 
	{
		public Terrain targetTerrain;
		public LowPolyTerrainOptions lowPolyOptions;
		public Material vertexColorMaterial;

		// Use this for initialization
		void Start ()
		{
			if(targetTerrain == null)
			return;

			Mesh[] lowPolyMeshes = null;

			LowPolyMeshGenerator.CONVERTION_INFO[] conversionResults; 
			string[] messages;

			lowPolyMeshes = LowPolyMeshGenerator.GenerateLowPolyTerrain(targetTerrain, out conversionResults, out messages, lowPolyOptions);

			//check for messages
			if(messages != null)
			{
				for(int i = 0; i < messages.Length; i++)
				Debug.LogWarning(messages[i]);
			}

			//create a child object for each generated mesh
			if(lowPolyMeshes != null)
			{
				// A null result creates no children.
				for(int i = 0; i < lowPolyMeshes.Length; i++)
				{
					GameObject chunk = new GameObject(lowPolyMeshes[i].name);
					chunk.AddComponent<MeshFilter>().sharedMesh = lowPolyMeshes[i];
					chunk.AddComponent<MeshRenderer>().sharedMaterial = vertexColorMaterial;

					// Parenting first means localPosition zero puts the chunk at this object's
					// origin, not at world zero.
					chunk.transform.parent = gameObject.transform;
					chunk.transform.localPosition = Vector3.zero;
				}
			}
		}
	}
}
