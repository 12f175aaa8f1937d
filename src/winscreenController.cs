/*
 * Plays the win clip through GameManager and shows the winner as a 1-based player number taken
 * from dataHub; a stored index of 2 shows PLAYER 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class winscreenController : MonoBehaviour {

    private Text congratulations;
    private int winner;
    public AudioClip audioWinAnnouncement;

	// Use this for initialization
	void Start () {

        GameManager.GM.playAudio(Vector3.zero, audioWinAnnouncement);
        congratulations = GetComponentInChildren<Text>();
        winner = dataHub.Winner + 1;
        congratulations.text = "CONGRATULATIONS PLAYER " + winner + "\nYOU WON A TESTOSTERONE FUELED COCKFIGHT!";

    }

    // Update is called once per frame
    void Update () {
		
	}
}
