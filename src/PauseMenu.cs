/*
 * Pause menu actions. Pausing shows the pause panel, hides the HUD, stops scaled time and frees
 * the cursor, and resuming reverses each step. Restart and main menu both restore normal time,
 * destroy the persistent GameManager object and load a named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using StarterAssets;

public class PauseMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseMenuPanel;
    [SerializeField]
    private GameObject hudPanel;

    public void PauseGame()
    {
        Singleton<GameManager>.Instance.SetPaused(true);
        pauseMenuPanel.SetActive(true);
        hudPanel.SetActive(false);
        Time.timeScale = 0f;
        Singleton<GameManager>.Instance.SetPaused(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void ResumeGame()
    {
        Singleton<GameManager>.Instance.SetPaused(false);
        pauseMenuPanel.SetActive(false);
        hudPanel.SetActive(true);
        Time.timeScale = 1f;
        Singleton<GameManager>.Instance.SetPaused(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void RestartLevel()
    {
        // Time scale is global and survives scene loads, so it is reset before leaving a paused
        // game.
        Time.timeScale = 1f;

        if (Singleton<GameManager>.Instance != null)
        {
            // Destroying the GameManager object keeps this run's GameManager from carrying into
            // the loaded scene.
            Destroy(Singleton<GameManager>.Instance.gameObject);
        }

        SceneManager.LoadScene("Alpha");
    }

    public void LoadMainMenu()
    {
        Time.timeScale = 1f;

        if (Singleton<GameManager>.Instance != null)
        {
            Destroy(Singleton<GameManager>.Instance.gameObject);
        }

        SceneManager.LoadScene("MainMenu");
    }
}
