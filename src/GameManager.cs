/*
 * Keeps one manager object alive across scene loads. It plays background audio from its own
 * AudioSource, reloads the active scene on StartButton1, and lets other scripts spawn one-shot
 * sound objects at a position. A copy arriving with a reloaded scene destroys itself in Awake, and
 * Start and Update check GM == this so only the kept instance acts. approach_vec3 is a per-axis
 * stepping helper that healthManager uses to animate scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; other scripts reach the instance through GameManager.GM, so this
	/// object must have woken before they call it.
	/// </summary>
	public static GameManager GM;
    public GameObject AudioControllerObject;
    private AudioSource asc;

	void Awake(){

		// A later copy removes itself, so the instance from the first scene stays the only one
		// referenced by GM.
		if (GM!=null) {
            Destroy(gameObject);
		}
		else{
			GM=this;
			// Keeps the object through the reloads triggered in Update.
			DontDestroyOnLoad(this);
		}

	}

    void Update()
    {

        if (GM == this)
        {
            if (Input.GetButtonDown("StartButton1"))
            {
                // The persistent instance survives the reload and its Start does not run again, so
                // music started there keeps playing.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
    }

    void Start()
    {

        if (GM == this)
        {
            asc = GetComponent<AudioSource>();
            asc.Play();
        }
    }

    /// <summary>
    /// Each sound gets its own new object from AudioControllerObject; a null clip plays
    /// nothing.
    /// </summary>
    public void playAudio(Vector3 position, AudioClip audio)
    {
        if (audio != null)
        {
            // Each call creates a separate object, so overlapping sounds do not cut each other
            // off.
            GameObject sound = Instantiate(AudioControllerObject, position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = audio;
            sound.GetComponent<AudioSource>().Play();
        }
    }

    public void playAudio(Vector3 position, AudioClip audio, float volume)
    {
        if (audio != null)
        {
            GameObject sound = Instantiate(AudioControllerObject, position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = audio;
            sound.GetComponent<AudioSource>().volume = volume;
            sound.GetComponent<AudioSource>().Play();
        }
    }

    public void playAudio(Vector3 position, AudioClip audio, float volume, float pitch)
    {
        if (audio != null)
        {
            GameObject sound = Instantiate(AudioControllerObject, position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = audio;
            sound.GetComponent<AudioSource>().volume = volume;
            sound.GetComponent<AudioSource>().pitch = pitch;
            sound.GetComponent<AudioSource>().Play();
        }
    }

    //Random selection from sound bank
    public void playAudio(Vector3 position, AudioClip[] audio)
    {
        // An empty bank plays nothing, while a null array would throw here. The int Random.Range
        // excludes its upper bound, so a bank of 3 yields index 0, 1 or 2.
        if (audio.Length > 0)
        {
            GameObject sound = Instantiate(AudioControllerObject, position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = audio[Random.Range(0, audio.Length)];
            sound.GetComponent<AudioSource>().Play();
        }
    }

    public void playAudio(Vector3 position, AudioClip[] audio, float volume)
    {
        if (audio.Length > 0)
        {
           GameObject sound = Instantiate(AudioControllerObject, position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = audio[Random.Range(0, audio.Length)];
            sound.GetComponent<AudioSource>().volume = volume;
            sound.GetComponent<AudioSource>().Play();
        }
    }

    public void playAudio(Vector3 position, AudioClip[] audio, float volume, float pitch)
    {
        if (audio.Length > 0)
        {
           GameObject sound = Instantiate(AudioControllerObject, position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = audio[Random.Range(0, audio.Length)];
            sound.GetComponent<AudioSource>().volume = volume;
            sound.GetComponent<AudioSource>().pitch = pitch;
            sound.GetComponent<AudioSource>().Play();
        }
    }

	/// <summary>
	/// Moves each axis toward the target by at most step without overshooting. For example, x 0.5
	/// toward 1 with step 0.2 gives 0.7, and x 0.9 gives min(1.1, 1) = 1. An axis already equal to
	/// its target takes the else branch, where max(x - step, x) leaves it unchanged.
	/// </summary>
	public Vector3 approach_vec3(Vector3 current, Vector3 target, float step){

		if (current.x<target.x) {
			current.x=Mathf.Min(current.x+step, target.x);
		}
		else current.x=Mathf.Max(current.x-step, target.x);

		if (current.y<target.y) {
			current.y=Mathf.Min(current.y+step, target.y);
		}
		else current.y=Mathf.Max(current.y-step, target.y);


		if (current.z<target.z) {
			current.z=Mathf.Min(current.z+step, target.z);
		}
		else current.z=Mathf.Max(current.z-step, target.z);

		return current;

	}

}
