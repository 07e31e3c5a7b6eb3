/*
 * A key variant that refuses pickup and shows a notice while isStuck is set. Once
 * SetIsStuck(false) clears the flag, interacting adds it to GameManager and hides it just as a
 * plain DoorKey does.
 */
using UnityEngine;

public class DoorKeyStuck : DoorKey
{
	[SerializeField] bool isStuck = true;

	public override void OnInteract()
	{
		if(isStuck)
		{
			Singleton<GameManager>.Instance.hudController.ShowNotification("It won't budge!");
			return;
		}
		else
		{
			Singleton<GameManager>.Instance.OnStealKey(this);
			PlayInteractSfx();
			gameObject.SetActive(false);
		}
	}

	public override void PlayInteractSfx()
	{
		AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["KeySound"], transform.position);
	}

	public bool GetIsStuck()
	{
		return isStuck;
	}
	public void SetIsStuck(bool stuck)
	{
		this.isStuck = stuck;
	}
}
