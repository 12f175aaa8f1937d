using UnityEngine;

public class FeatherController : MonoBehaviour {
    private ParticleSystem ps;
    private ParticleSystemRenderer psr;
    public Texture2D[] randomTexture;

    void Start () {
        ps = GetComponent<ParticleSystem>();
        psr = GetComponent<ParticleSystemRenderer>();

        // randomTexture must not be empty; each burst picks one texture.
        psr.material.mainTexture = randomTexture[Random.Range(0, randomTexture.Length)];
    }
	
	void Update () {
		if(!ps.IsAlive()) {
            // The instance that psr.material made in Start goes with the object.
            Destroy(psr.material);
            Destroy(gameObject);
        }
	}
}
