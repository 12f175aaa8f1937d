/*
 * Spawns the saw prefab at its default placement after a random 4 to 8 second delay. The delay is
 * rerolled after each spawn, so saws keep arriving.
 */
using UnityEngine;

public class sawspaen : MonoBehaviour {

    public GameObject saw;
    private float spawntimemin = 4;
    private float spawntimemax = 8;
    public float timer;

    void Start () {
        timer = Random.Range(spawntimemin, spawntimemax);

    }
	
	void Update () {

        timer -= Time.deltaTime;

        if (timer<=0)
        {
            Instantiate(saw);
            timer = Random.Range(spawntimemin, spawntimemax);

        }
		
	}
}
