/*
 * Holds the level's central state. On Start it builds the objectives, counts every Loot and
 * DoorKey in the scene along with their total value, and starts the timer. Pickups call OnSteal or
 * OnStealKey, which add value, remove the item from the remaining lists, recompute the remaining
 * percentage and refresh the objectives and HUD. While the timer runs, the HUD is told each frame
 * to redraw it. OnPlayerEscape and OnPlayerCaught each stop the timer and load the Results scene
 * once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
	[Header("Loot Stats")]
	[SerializeField] List<Loot> lootables; // Include all loot in the level (crown, vases, etc)
	public List<DoorKey> keys;  // Include all the keys in the current level
	/// <summary>
	/// Doors search this list for their key; nothing here removes entries, so a collected key still
	/// opens its door later.
	/// </summary>
	public List<DoorKey> collectedKeys; // Keeps track of keys collected
	/// <summary>
	/// Both counts are fixed at Start and form the divisor of the remaining percentage; with no
	/// loot and no keys, both are zero and the result is NaN.
	/// </summary>
	[SerializeField] private int numOfLootablesInLevel;
	[SerializeField] private int numOfKeysInLevel;
	[SerializeField] private int valueStolen;
	[SerializeField] private int totalLootValueInLevel;
	[SerializeField] private float remainingLootPercent;

	[Header("Objective Stats")]
	[SerializeField] SerializedDictionary<string, MissionObjective> objectives; // reference key used in implementation
	[SerializeField] private bool isMissionComplete = false;
	[SerializeField] private int requiredValueThreshold;

	[Header("Level Exit Info")]
	[SerializeField] private bool isPlayerEscaped = false;
	[SerializeField] private bool isPlayerCaught = false;

	[Header("Game Timer")]
	[SerializeField] bool timerRunning;
	[SerializeField] float elapsedTime;

	[Header("Pause State")]
	[SerializeField] private bool isGamePaused = false;

	[Header("Player")]
	public Player player;

	[Header("HUD")]
	public HUDController hudController;
	public PauseMenu pauseMenu;

	[Header("Selection Manager")]
	public SelectionManager selectionManager;


	private void Start()
	{
		Cursor.lockState = CursorLockMode.Locked;
		// The threshold is set before the objectives are built, so the StealXAmount description
		// reads "Steal at least 50 worth of valuables.".
		requiredValueThreshold = 50;
		objectives = new SerializedDictionary<string, MissionObjective>
		{
			{"StealXAmount", new MissionObjective("Steal at least " + requiredValueThreshold.ToString() + " worth of valuables.", false)},
			{"StealKingsCrown", new MissionObjective("Steal the King's Crown.", false)}
		};
		Debug.Log("Our Objective(s):");
		foreach (KeyValuePair<string, MissionObjective> obj in objectives)
		{
			Debug.Log(obj.Value.GetDescription());
		}
		lootables = FindObjectsByType<Loot>(FindObjectsSortMode.None).ToList<Loot>();
		foreach (Loot loot in lootables)
		{
			numOfLootablesInLevel++;
			totalLootValueInLevel += loot.GetValue();
		}

		keys = FindObjectsByType<DoorKey>(FindObjectsSortMode.None).ToList<DoorKey>();
		foreach (DoorKey key in keys)
		{
			numOfKeysInLevel++;
			// Keys add to the same total as loot, so totalLootValueInLevel sums both kinds of
			// item.
			totalLootValueInLevel += key.GetValue();
		}

		// This runs after both counts are taken, so the value starts at 100 whenever the level
		// holds any items.
		remainingLootPercent = CalculateRemainingLootPercentage();

		StartTimer();
	}

	private void Update()
	{
		if (timerRunning)
		{
			elapsedTime += Time.deltaTime;
			// The HUD timer only refreshes while the timer runs, so after StopTimer the display
			// stays at its last value.
			hudController.UpdateTimer();
		}
	}

	public void OnSteal(Loot lootedItem, bool isSpecial = false) // Player steals an item, loot value is added, item is removed from scene/level
	{
		valueStolen += lootedItem.GetValue();
		// Find returns the same reference or null; an item not in the list leaves the list
		// unchanged, but its value is still added above.
		lootables.Remove(lootables.Find(lootable => lootable == lootedItem)); // update our lootables list
		remainingLootPercent = CalculateRemainingLootPercentage();

		if (isSpecial)
		{
			// The crown's value can also push valueStolen past the threshold, so the value
			// objective is rechecked too.
			UpdateObjective("StealKingsCrown");
			UpdateObjective("StealXAmount");
			hudController.ShowNotification("Stole the King's Crown!");
		}
		else
		{
			UpdateObjective("StealXAmount");
			hudController.ShowNotification("Picked up a valuable!");
		}
		hudController.UpdateLoot();
	}
	public void OnStealKey(DoorKey lootedKey)
	{
		// Key value adds to valueStolen, so the value objective is rechecked as in OnSteal.
		valueStolen += lootedKey.GetValue();
		keys.Remove(keys.Find(key => key == lootedKey));
		collectedKeys.Add(lootedKey);
		remainingLootPercent = CalculateRemainingLootPercentage();
		UpdateObjective("StealXAmount");
		hudController.ShowNotification($"Picked up {lootedKey.GetKeyType()} key!");
		hudController.UpdateLoot();
	}

	/// <summary>
	/// isMissionComplete starts true and any incomplete objective clears it; it only changes when
	/// this method is called, and LevelEscape reads it through IsMissionComplete.
	/// </summary>
	public void OnObjectiveComplete() // Check to see if all objectives are completed to enable leaving the level
	{
		isMissionComplete = true;
		foreach (KeyValuePair<string, MissionObjective> obj in objectives)
		{
			if (!obj.Value.IsComplete())
			{
				isMissionComplete = false;
			}
		}
	}

	/// <summary>
	/// Only the entry whose key equals objKey is acted on. StealXAmount completes once valueStolen
	/// reaches the threshold: stealing 30 and then 25 gives 55 &gt;= 50 on the second call.
	/// StealKingsCrown completes unconditionally and changes the HUD objective text.
	/// </summary>
	void UpdateObjective(string objKey) // Will check status of objectives everytime player steals something
	{
		foreach (KeyValuePair<string, MissionObjective> obj in objectives)
		{
			if (obj.Key == objKey && obj.Key == "StealXAmount")
			{
				if (valueStolen >= requiredValueThreshold)
				{
					obj.Value.ObjectiveComplete();
				}
			}
			else if (obj.Key == objKey && obj.Key == "StealKingsCrown")
			{
				obj.Value.ObjectiveComplete();
				hudController.UpdateObjective("Objective: Find the Exit");
			}
		}
	}

	public void StartTimer()
	{
		timerRunning = true;
	}

	public void StopTimer()
	{
		timerRunning = false;
	}

	public void OnPlayerEscape()
	{
		// The flag keeps repeated calls from stopping the timer and loading Results a second time.
		if (!isPlayerEscaped)
		{
			isPlayerEscaped = true;
			Debug.Log("WE HAVE ESCAPED");
			StopTimer();
			SceneManager.LoadScene("Results");
		}
	}

	public void OnPlayerCaught()
	{
		if (!isPlayerCaught)
		{
			isPlayerCaught = true;
			StopTimer();
			SceneManager.LoadScene("Results");
		}
	}

	public void SetPaused(bool paused)
	{
		isGamePaused = paused;
	}

	public int GetValueStolen()
	{
		return valueStolen;
	}

	public int GetNumOfKeys()
	{
		return numOfKeysInLevel;
	}

	public int GetNumOfKeysCollected()
	{
		return collectedKeys.Count;
	}

	public int GetTotalLootValueInLevel()
	{
		return totalLootValueInLevel;
	}

	public float GetRemainingLootPercentage()
	{
		return remainingLootPercent;
	}

	public float CalculateRemainingLootPercentage()
	{
		// Casting to float avoids integer division. For example, 4 loot and 2 keys at Start with 3
		// items left gives 3 / 6 * 100 = 50.
		return ((float)(lootables.Count + keys.Count) / (numOfLootablesInLevel + numOfKeysInLevel)) * 100;
	}

	public float GetLootCollectedPercentage()
	{
		// This works from the cached value, so it is only as current as the last recompute after a
		// steal.
		return 100 - remainingLootPercent;
	}

	public bool GetObjectiveCompleteStatus(string key)
	{
		foreach (KeyValuePair<string, MissionObjective> obj in objectives)
		{
			if (obj.Key.Equals(key))
			{
				return obj.Value.IsComplete();
			}
		}
		// An unknown key logs and returns false, the same result as an incomplete objective.
		Debug.Log("No such obj key found in dictionary");
		return false;
	}

	public bool IsMissionComplete()
	{
		return isMissionComplete;
	}
	public bool IsPlayerEscaped()
	{
		return isPlayerEscaped;
	}
	public bool IsPlayerCaught()
	{
		return isPlayerCaught;
	}
	public float GetElapsedTime()
	{
		return elapsedTime;
	}
	public string GetElapsedTimeFormatted()
	{
		// For example, 125.7 s gives minutes 2 and seconds 5, shown as "Time: 02:05".
		int minutes = Mathf.FloorToInt(elapsedTime / 60);
		int seconds = Mathf.FloorToInt(elapsedTime % 60);
		return $"Time: {minutes:00}:{seconds:00}";
	}

	public bool IsGamePaused()
	{
		return isGamePaused;
	}
}
