/*
 * Spins the background about its z axis at rotateSpeed degrees per second while fading its
 * material's alpha toward fully opaque.
 */
using UnityEngine;

public class MainMenuBackgroundControl : MonoBehaviour {
    public float rotateSpeed;

    private Material mymat;

	// Use this for initialization
	void Start () {
        mymat = GetComponent<MeshRenderer>().material;
    }
	
	// Update is called once per frame
	void Update () {
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + rotateSpeed * Time.deltaTime);
        // Easing by 0.9 times deltaTime moves alpha a frame-rate-scaled share toward 1 each frame.
        mymat.color = new Color(mymat.color.r, mymat.color.g, mymat.color.b, Mathf.Lerp(mymat.color.a, 1, 0.9f * Time.deltaTime));
    }
}
