/*
 * Public actions that load the two-, three- or four-player match scene or the credits scene by
 * name, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuControl : MonoBehaviour {

    public void Start2PlayerMatch() {
        SceneManager.LoadScene("cockfight");
    }

    public void Start3PlayerMatch() {
        SceneManager.LoadScene("cockfight3");
    }

    public void Start4PlayerMatch() {
        SceneManager.LoadScene("cockfight4");
    }

    public void ShowCredits() {
        SceneManager.LoadScene("credits");
    }

    public void QuitGame() {
        Application.Quit();
    }



}
