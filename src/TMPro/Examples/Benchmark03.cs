/*
 * In Start, spawns NumberOfNPC yellow "@" labels at the origin. It uses TextMeshPro components
 * when SpawnType is 0 and legacy TextMesh components drawn with TheFont otherwise.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        public Font TheFont;
        public int SpawnType = 0;
        public int NumberOfNPC = 12;

        void Awake() { }


        // Use this for initialization
        void Start()
        {   
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // SpawnType does not change inside the loop, so every object takes the same
                // branch.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    // All objects share the origin, so they draw on top of each other.
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh text = go.AddComponent<TextMesh>();
                    // The renderer takes the font's own material so glyphs draw from that font's
                    // atlas; this branch needs TheFont assigned.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";

                }

            }

        }

    }

}
