using UnityEngine;

public class MenuButtonAnimationControl : MonoBehaviour {
    public Vector3 endPosition;
    public float velocity;

    private Vector3 baseScale;

	// Use this for initialization
	void Start () {
        // Buttons ease toward unit scale, so any starting scale shrinks or grows in.
        baseScale = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () {
        transform.localPosition = Vector3.Lerp(transform.localPosition, endPosition, velocity * Time.deltaTime);
        transform.localScale = Vector3.Lerp(transform.localScale, baseScale,  velocity * Time.deltaTime);
    }
}
