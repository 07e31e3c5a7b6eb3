/*
 * A key pickup that registers itself with GameManager on interact. That adds its value to the haul
 * and puts it in the collected list that doors search. It then plays the key sound and hides
 * itself.
 */
using UnityEngine;

public class DoorKey : InteractableObject
{
	[SerializeField] private int m_value;
	[SerializeField] private EKeyType keyType;

	public override void OnInteract()
	{
		// The key is registered before it is deactivated, and GameManager keeps this object in
		// collectedKeys, so the object stays alive (only inactive) for doors to find.
		Singleton<GameManager>.Instance.OnStealKey(this);
		PlayInteractSfx();
		gameObject.SetActive(false);
	}

	public override void PlayInteractSfx()
	{
		AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["KeySound"], transform.position);
	}

	public override void Highlight()
	{
		isHighlighted = true;
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterial;
		GetComponent<MeshRenderer>().materials = allMaterials;
	}

	public int GetValue()
	{
		return m_value;
	}
	public EKeyType GetKeyType()
	{
		return keyType;
	}

	public void SetValue(int value)
	{
		this.m_value = value;
	}
}
