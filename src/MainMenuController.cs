/*
 * Menu buttons that either start the game scene or quit. Each plays a sword sound first when both
 * audio fields are set.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject MenuObject;
    [SerializeField]
    private GameObject TutorialObject;
    [SerializeField]
    public string gameScene = "Main";
    public AudioSource audioSource; 
    public AudioClip SwordSFX;

    public void LoadTutorial()
    {
        StartCoroutine(PlayGame());
    }

    IEnumerator PlayGame()
    {
        PlaySFX();
        // The one-second wait lets the sound play before the scene change unloads the menu.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(gameScene);
    }

    public void ExitGame()
    {
        PlaySFX();
        Application.Quit();
    }

    private void PlaySFX()
    {
        if (audioSource != null && SwordSFX != null)
        {
            audioSource.PlayOneShot(SwordSFX);
        }
    }
}
