/*
 * Turns the object about its z axis at degreesPerSecond, independent of frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    // Member fields

    [SerializeField]
    private float degreesPerSecond = 20f;



    // Member methods

    private void Update()
    {
        transform.Rotate(Vector3.forward  * degreesPerSecond * Time.deltaTime);
    }
}
