using UnityEngine;

/// <summary>
/// Swaps a skinned renderer's mesh at start.
/// </summary>
public class SceneSetup : MonoBehaviour {
    public Mesh mesh;
    public SkinnedMeshRenderer renderer;
	// Use this for initialization
	void Start ()
    {
        renderer.sharedMesh = mesh;
        
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
