/*
 * Button handlers that load the survival arena scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene("Scene01_SurvivalArena");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
