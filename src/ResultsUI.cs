/*
 * The end-of-level results screen. On Start it frees the cursor and fills three text fields from
 * the GameManager. These are an escaped or caught headline, a flavour line, and a stats block of
 * value, keys, loot percentage, crown status and elapsed time. Its buttons destroy the persistent
 * GameManager object and load the level or menu scene named in the inspector.
 */
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine;

public class ResultsUI : MonoBehaviour
{
    [Header("UI")]
    public TMP_Text resultText;
    public TMP_Text resultFalvourText;
    public TMP_Text statsText;

    [Header("Scenes")]
    public string levelSceneName;
    public string menuSceneName;

    private void Start()
    { 
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        ShowResults();
    }

    private void ShowResults()
    {
        if (Singleton<GameManager>.Instance.IsPlayerEscaped())
        {
            resultText.text = "Escaped";
            resultFalvourText.text = "Everything is Yours";
        }
        else
        {
            resultText.text = "Caught";
            resultFalvourText.text = "Everything is Forfeit";
        }

        string stats = "";

        // Each stat ends in a newline, so the block shows one per line. F2 prints the percentage
        // with two decimals, so 41.6667 shows as 41.67.
        stats += $"Value Stolen: {Singleton<GameManager>.Instance.GetValueStolen()} of {Singleton<GameManager>.Instance.GetTotalLootValueInLevel()}\n";
        stats += $"Keys Stolen: {Singleton<GameManager>.Instance.GetNumOfKeysCollected()} of {Singleton<GameManager>.Instance.GetNumOfKeys()}\n";
        stats += $"Valuable Items Stolen %: {Singleton<GameManager>.Instance.GetLootCollectedPercentage():F2}\n";
        stats += $"Crown Stolen: {(Singleton<GameManager>.Instance.GetObjectiveCompleteStatus("StealKingsCrown") ? "Yes" : "No")}\n";
        stats += Singleton<GameManager>.Instance.GetElapsedTimeFormatted();

        statsText.text = stats;
    }

    public void ReplayLevel()
    {
        Destroy(Singleton<GameManager>.Instance.gameObject);
        SceneManager.LoadScene(levelSceneName);
    }

    public void ReturnToMenu()
    {
        Destroy(Singleton<GameManager>.Instance.gameObject);
        SceneManager.LoadScene(menuSceneName);
    }
}
