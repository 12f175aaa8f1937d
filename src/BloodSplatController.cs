/*
 * Spawns one impact burst around this object's position: a single decal at a random angle, three
 * splash animations and three feather bursts. The splashes are angled within 50 degrees of this
 * object's own rotation and play at random speeds.
 */
using UnityEngine;

public class BloodSplatController : MonoBehaviour {
    public GameObject blooddecal;
    public GameObject bloodsplashfx;
    public GameObject featherparticles;

    // Use this for initialization
    void Start()
    {
        // A z of 0.9 puts the decal behind the splashes and feathers, which sit at -0.1.
        Instantiate(blooddecal, new Vector3(transform.position.x + Random.Range(-0.1f, 0.1f), transform.position.y + Random.Range(-0.1f, 0.1f), 0.9f), Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, 360f))));

        for (int i = 0; i < 3; ++i)
        {
            GameObject go = Instantiate(bloodsplashfx, new Vector3(transform.position.x + Random.Range(-0.2f, 0.2f), transform.position.y + Random.Range(-0.2f, 0.2f), -0.1f), Quaternion.Euler(new Vector3(0, 0, transform.rotation.eulerAngles.z + Random.Range(-50f, 50f))));
            go.GetComponent<Animator>().speed = Random.Range(0.7f, 1.2f);
        }

        for (int i = 0; i < 3; ++i)
        {
            Instantiate(featherparticles, new Vector3(transform.position.x + Random.Range(-0.1f, 0.1f), transform.position.y + Random.Range(-0.1f, 0.1f), -0.1f), Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, 360f))));
        }

    }

    /// <summary>
    /// Removes only this spawner; the decal, splashes and feathers it created live on
    /// independently.
    /// </summary>
    public void Kill()
    {
        Destroy(gameObject);
    }
}
