/*
 * Floating damage number: it shows its object's name as text, rises one unit per second facing the
 * main camera, then fades out.
 */
using UnityEngine;

public class DamageTextBehaviour : MonoBehaviour
{
    public TextMesh renderer;
    public Color c;
    public float t;
    public Transform cameraPos;
	// Use this for initialization
	void Start ()
    {
        renderer = GetComponent<TextMesh>();
        c = renderer.color;
        renderer.text = this.name;
        cameraPos = Camera.main.transform;
        Invoke("Blink", .3f);
	}
	
    void Update()
    {
        transform.Translate(0, 1 * Time.deltaTime, 0);
        transform.LookAt(cameraPos);
    }
    void Blink()
    {

        // After an initial 0.3 s, alpha drops by t every 0.1 s. With t at 0.25 it reaches zero
        // after four steps, and the object is destroyed 0.1 s later.
        c = new Color(c.r, c.g, c.b, c.a - t);
        renderer.color = c;
        if(c.a>0)
        Invoke("Blink", 0.1f);
        else Invoke("DestroyIt", 0.1f);
    }

    void DestroyIt()
    {
        Destroy(gameObject);
    }
}
