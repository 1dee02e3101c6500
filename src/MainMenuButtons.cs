/*
 * Main menu handlers: each character button stores its choice under the "character" PlayerPrefs
 * key and loads "main_scene". Start makes sure a character is stored before any button is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuButtons : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject selectCharacters;

    private void Start()
    {
        string character = PlayerPrefs.GetString("character");
        // GetString returns an empty string when the key is missing, so a first run lands here.
        if (character == null || character.Equals(string.Empty))
        {
            string[] names = { "jann", "simon", "daniel" };
            // Next(3) gives 0 to 2, choosing among these three names only; the fourth character is
            // set only by its button.
            PlayerPrefs.SetString("character", names[new System.Random().Next(3)]);
        }
    }

    public void ChooseCharJann()
    {
        PlayerPrefs.SetString("character", "jann");
        SceneManager.LoadScene("main_scene");
    }

    public void ChooseCharDaniel()
    {
        PlayerPrefs.SetString("character", "daniel");
        SceneManager.LoadScene("main_scene");
    }

    public void ChooseCharSimon()
    {
        PlayerPrefs.SetString("character", "simon");
        SceneManager.LoadScene("main_scene");
    }
    
    public void ChooseCharSina()
    {
        PlayerPrefs.SetString("character", "sina");
        SceneManager.LoadScene("main_scene");
    }

    /// <summary>
    /// Starts the game with whatever character is already stored.
    /// </summary>
    public void LoadGame()
    {
        SceneManager.LoadScene("main_scene");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
