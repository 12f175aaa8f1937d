/*
 * Shakes the camera using a trauma value: Screenshake raises it and FixedUpdate decays it. Each
 * physics step also offsets x and y by random amounts scaled by trauma squared.
 */
using UnityEngine;

public class CameraFXController : MonoBehaviour {
    private float trauma;

    public float screenshakeMax = 1.2f;
    private float traumaReduce = 0.1f;

    private void Start() {

    }
    private void FixedUpdate() {
        trauma = Mathf.Lerp(trauma, 0, traumaReduce);
        if (trauma <= 0.01f) {
            trauma = 0;
        }
        transform.position = new Vector3(Random.Range(-1f, 1f) * screenshakeMax * Mathf.Pow(trauma, 2),
                                         Random.Range(-1f, 1f) * screenshakeMax * Mathf.Pow(trauma, 2), 
                                         transform.position.z);
    }

    public void Screenshake(float amount) {
        // Scaling by (1 - trauma)^2 makes hits add less near the cap. For example, trauma 0.5 plus
        // amount 1 gives 0.75.
        trauma += amount*Mathf.Pow(1 - trauma, 2);
        if (trauma > 1) {
            trauma = 1;
        }
    }
}
