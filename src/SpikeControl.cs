/*
 * Steps a spike's sprite through a sheet loaded from Resources by the current sprite's texture
 * name, showing more blood with each hit. A direct hit advances two or three frames. It then gives
 * one smaller step to every Spikes-tagged collider found in a 1x1 box at this position.
 */
using UnityEngine;

public class SpikeControl : MonoBehaviour {

    private Sprite[] spikeSprites;
    private SpriteRenderer spriteRenderer;
    private int currentIndex = 0;

	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        
       // Loads every sprite stored under Resources/Sprites/<texture name>; index 0 onward is the
       // progression.
       spikeSprites = Resources.LoadAll<Sprite>("Sprites/" + spriteRenderer.sprite.texture.name);
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void MakeBloody()
        //Progress further in the sprite each time bloodied
    {

        // Once the last frame is reached, further hits change nothing.
        if (currentIndex < spikeSprites.Length - 1)
        {
            // Truncating the float range gives 2 or 3, and 4 only if the upper bound is returned
            // exactly.
            currentIndex += (int)Random.Range(2f, 4f);
            // Clamping absorbs overshoot. With 8 sprites, index 6 + 3 = 9 shows frame 7, and the
            // guard then stops further steps.
            GetComponent<SpriteRenderer>().sprite = spikeSprites[Mathf.Clamp(currentIndex, 0, spikeSprites.Length - 1)]; 
        }


        RaycastHit2D[] colliders;

        // A zero direction makes this an overlap test of a 1x1 box rotated by the spike's z angle.
        colliders= Physics2D.BoxCastAll(transform.position, new Vector2(1, 1), transform.rotation.eulerAngles.z, Vector2.zero);

        for (int i=0;i<colliders.Length;i++)
        {
            if (colliders[i].collider.gameObject.tag=="Spikes")
            {
                colliders[i].collider.gameObject.GetComponent<SpikeControl>().MakeLittleBloody();
            }

        }




    }
    public void MakeLittleBloody()
    //Progress further in the sprite each time bloodied
    {

        if (currentIndex<spikeSprites.Length-1)
        {
            // Truncation of the range yields 1 except in the rare case that it returns exactly 2.
            currentIndex += (int)Random.Range(1f, 2f);
            GetComponent<SpriteRenderer>().sprite = spikeSprites[Mathf.Clamp(currentIndex, 0, spikeSprites.Length - 1)];
        }


    }
}
