/*
 * Grows a blood decal from a random small scale toward a random final size near 1, closing a fixed
 * fifth of the remaining gap on each axis every frame.
 */
using UnityEngine;

public class BloodDecalController : MonoBehaviour
{
    private float maxSize;
    private float growSpeed;
	// Use this for initialization
	void Start ()
    {
        growSpeed = 0.2f;
        maxSize = Random.Range(0.9f, 1.1f);
        transform.localScale = new Vector3(Random.Range(0.1f, 0.2f), Random.Range(0.1f, 0.2f));
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.localScale = new Vector3(approach_smooth(transform.localScale.x, maxSize, growSpeed), approach_smooth(transform.localScale.y, maxSize, growSpeed), 1);
	}

    /// <summary>
    /// Eases by a fraction of the gap and snaps within 0.002. For example, 0.15 toward 1.0 at speed
    /// 0.2 gives 0.15 + 0.85 × 0.2 = 0.32 on the next frame.
    /// </summary>
    private float approach_smooth(float current, float target,float speed)
    {
        float distance = target - current;
        if (Mathf.Abs(distance) < 0.002f)
        {
            return target;
        }
        else
        
        {
            return current + distance * speed;
        }
    }
}
