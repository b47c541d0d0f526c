/*
 * After each Update, eases the camera toward the player's camera anchor found at Start and turns
 * it to face cameraLook.
 */
using UnityEngine;

public class MyCameraController : MonoBehaviour {

    public GameObject targetPosition;
    public GameObject cameraLook;
    public GameObject look;
    Quaternion rot;

	// Use this for initialization
	void Start () {
        targetPosition = FindObjectOfType<PlayerCombatBehaviour>().cameraPosition.gameObject;
    }
    void LateUpdate()
    {
        // A factor of 20 * deltaTime closes about a third of the gap per frame at 60 fps.
        transform.position = Vector3.Lerp(transform.position, targetPosition.transform.position, 20 * Time.deltaTime);
       
        transform.LookAt(cameraLook.transform.position);

    }
}
