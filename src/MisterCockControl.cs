/*
 * Slides the object toward a world-space endPosition and grows it toward 1.4 times its starting
 * scale, with a gentle sine pulse on x and y.
 */
using UnityEngine;

public class MisterCockControl : MonoBehaviour {
    public Vector3 endPosition;
    public float velocity;

    private Vector3 baseScale;

    // Use this for initialization
    void Start () {
        baseScale = transform.localScale * 1.4f;
    }

    // Update is called once per frame
    void Update () {
        transform.position = Vector3.Lerp(transform.position, endPosition, velocity * Time.deltaTime);
        // The pulse is one eighteenth of the target scale and repeats every 2π/3, about 2.1
        // seconds.
        transform.localScale = Vector3.Lerp(transform.localScale, baseScale + new Vector3(baseScale.x / 18f * Mathf.Sin(Time.time * 3), baseScale.y / 18f * Mathf.Sin(Time.time * 3), 0), velocity * Time.deltaTime);
    }
}
