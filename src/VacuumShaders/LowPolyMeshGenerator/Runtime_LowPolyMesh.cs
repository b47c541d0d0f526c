using UnityEngine;

namespace VacuumShaders.LowPolyMeshGenerator
{
	/// <summary>
	/// Attach this script on GameObject which has MeshFilter or SkinnedMeshRenderer component. GameObject could also have a materials.
	/// </summary>
	[AddComponentMenu("VacuumShaders/Low Poly Mesh Generator/Example/Runtime Low Poly Mesh")]
	public class Runtime_LowPolyMesh : MonoBehaviour 
	{
		//transform low poly mesh options
		public LowPolyMeshOptions lowPolyOptions;

		public Material vertexColorMaterial;

		// Use this for initialization
		void Start ()
		{
			Mesh mesh = null;
			MeshFilter MF = GetComponent<MeshFilter>();
			SkinnedMeshRenderer SMR = GetComponent<SkinnedMeshRenderer>();

			if(MF != null)
			{
				mesh = MF.sharedMesh;
			}

			if(mesh == null && SMR != null)
			{
				mesh = SMR.sharedMesh;
			}

			// Nothing to convert without a mesh.
			if(mesh == null)
			return;

			Mesh lowPolyMesh = null;
			
			LowPolyMeshGenerator.CONVERTION_INFO[] conversionResults; 
			string[] messages;

			lowPolyMesh = LowPolyMeshGenerator.GenerateLowPolyMesh(GetComponent<Renderer>(), out conversionResults, out messages, lowPolyOptions);

			//check for messages
			if(messages != null)
			{
				for(int i = 0; i < messages.Length; i++)
				Debug.Log(messages[i]);
			}
			
			//assign low poly mesh
			if(lowPolyMesh != null)
			{
				if(MF != null)
				MF.sharedMesh = lowPolyMesh;
				else if(SMR != null)
				SMR.sharedMesh = lowPolyMesh;

				// All original materials are replaced by the single vertex-colour material.
				GetComponent<Renderer>().sharedMaterials = new Material[]{vertexColorMaterial};
			}
		}
	}
}
