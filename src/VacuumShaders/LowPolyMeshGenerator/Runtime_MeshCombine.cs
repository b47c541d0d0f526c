/*
 * At Start, checks whether the mesh filters under meshfilterCollection can be combined. If they
 * can, it converts them to low-poly and merges them into one mesh on this object, rendered with
 * the vertex color material.
 */
using UnityEngine;

namespace VacuumShaders.LowPolyMeshGenerator
{
	[AddComponentMenu("VacuumShaders/Low Poly Mesh Generator/Example/Runtime Mesh Combine")]
	public class Runtime_MeshCombine : MonoBehaviour 
	{
		public Transform meshfilterCollection;
		public LowPolyMeshOptions lowPolyOptions;
		public Material vertexColorMaterial;

		// Use this for initialization
		void Start ()
		{
			//check if meshes can be combined
			LowPolyMeshGenerator.COMBINE_INFO combineInfo = LowPolyMeshGenerator.CanBeMeshesCombined(meshfilterCollection);

			// Any result other than Meshes_Can_Be_Combined is logged as an error and stops the
			// work.
			if(combineInfo != LowPolyMeshGenerator.COMBINE_INFO.Meshes_Can_Be_Combined)
			{
				Debug.LogError(combineInfo.ToString());
				return;
			}


			Mesh combinedLowPolyMesh = null;
			LowPolyMeshGenerator.CONVERTION_INFO[] conversionResults; 
			string[] messages;

			combinedLowPolyMesh = LowPolyMeshGenerator.GenerateLowPolyMeshesAndThenCombine(meshfilterCollection,  out conversionResults, out messages, lowPolyOptions);

			//check for messages
			if(messages != null)
			{
				for(int i = 0; i < messages.Length; i++)
				{
					// Only messages whose conversion result at the same index is not SUCESS are
					// logged, which relies on both arrays lining up by index.
					if(conversionResults[i] != LowPolyMeshGenerator.CONVERTION_INFO.SUCESS)
					Debug.LogWarning(messages[i]);
				}
			}

			if(combinedLowPolyMesh != null)
			{
				gameObject.AddComponent<MeshFilter>().sharedMesh = combinedLowPolyMesh;
				gameObject.AddComponent<MeshRenderer>().sharedMaterial = vertexColorMaterial;
			}
		}
	}
}
