using UnityEngine;

public class AudioSourceController : MonoBehaviour {

    private AudioSource asc;

    // Use this for initialization
    void Start () {
        asc = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// Removes the one-shot sound object once its clip has finished.
		if (asc.isPlaying == false)
            Destroy(gameObject);
	}
}
