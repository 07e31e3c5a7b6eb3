/*
 * Shows the objective, timer, loot percentage and short notifications on TextMeshPro labels.
 * GameManager pushes updates, and the loot and timer text read their values back from it. A
 * notification sets the text, fades its alpha in over 0.25 s, holds for notificationDuration and
 * fades out over 0.5 s. fadeRoutine tracks whichever fade is running so that ShowNotification can
 * cancel it.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class HUDController : MonoBehaviour
{
	[SerializeField] private TMP_Text objectiveText;
	[SerializeField] private TMP_Text timerText;
	[SerializeField] private TMP_Text lootText;
	[SerializeField] private TMP_Text notificationText;

	[SerializeField] private float notificationDuration = 3f;
	private Coroutine notificationRoutine;
	private Coroutine fadeRoutine;

	private GameManager gm;

	private void Start()
	{
		gm = Singleton<GameManager>.Instance;

		if (gm == null)
		{
			Debug.LogError("GameManager not found!");
			return;
		}

		// This gives the same value as GetLootCollectedPercentage; "F0" rounds to a whole number,
		// so 33.3 shows as "33".
		lootText.text = "Valuables Stolen: " + (100 - gm.GetRemainingLootPercentage()).ToString("F0") + "%";
		objectiveText.text = "Objective: Steal The King's Crown";
	}


	public void UpdateLoot()
	{
		float percentCollected = Singleton<GameManager>.Instance.GetLootCollectedPercentage();
		lootText.text = "Valuables Stolen: " + percentCollected.ToString("F0") + "%";
	}

	public void UpdateObjective(string objText)
	{
		objectiveText.text = objText;
	}

	public void UpdateTimer()
	{
		timerText.text = Singleton<GameManager>.Instance.GetElapsedTimeFormatted();
	}

	public void ShowNotification(string message)
	{
		// Stopping the previous routine and its fade lets a new message replace the current one
		// instead of two fades fighting over the alpha.
		if (notificationRoutine != null)
			StopCoroutine(notificationRoutine);
		if (fadeRoutine != null)
			StopCoroutine(fadeRoutine);

		notificationRoutine = StartCoroutine(NotificationRoutine(message));
	}

	private IEnumerator NotificationRoutine(string message)
	{
		notificationText.text = message;

		// Assigning inside the yield keeps the fade's handle in fadeRoutine while this routine
		// waits for the fade to finish.
		yield return fadeRoutine = StartCoroutine(FadeText(0f, 1f, 0.25f));
		yield return new WaitForSeconds(notificationDuration);
		yield return fadeRoutine = StartCoroutine(FadeText(1f, 0f, 0.5f));
	}

	private IEnumerator FadeText(float startAlpha, float endAlpha, float duration)
	{
		float time = 0;
		// The colour is captured once, so only alpha changes; an interrupted fade starts again
		// from the given startAlpha, not from the current alpha.
		Color color = notificationText.color;

		while (time < duration)
		{
			float alpha = Mathf.Lerp(startAlpha, endAlpha, time / duration);
			notificationText.color = new Color(color.r, color.g, color.b, alpha);
			time += Time.deltaTime;
			yield return null;
		}

		// The loop exits once time reaches duration, before its last lerp gets to endAlpha, so the
		// end value is set explicitly.
		notificationText.color = new Color(color.r, color.g, color.b, endAlpha);
	}

}
