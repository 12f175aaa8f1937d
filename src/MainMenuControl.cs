using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuControl : MonoBehaviour {

    public void Start2PlayerMatch() {
        // Needs a scene named "cockfight" in the build settings.
        SceneManager.LoadScene("cockfight");
    }

    public void Start3PlayerMatch() {
    }

    public void Start4PlayerMatch() {
    }

    public void ShowCredits() {

    }

    public void QuitGame() {
        Application.Quit();
    }



}
