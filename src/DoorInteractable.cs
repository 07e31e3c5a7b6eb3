/*
 * Drives a hinged door that swings open one of two ways, depending on which side the player uses,
 * after passing a key check. Start records the rest rotation and the two open rotations.
 * OnInteract either unlocks the door (when the matching key is in GameManager's collected list) or
 * picks a side. Each toggle stops any running swing, then starts a coroutine that rotates toward
 * its target. Both coroutines share the single isOpen flag and the same closed rotation, so a
 * swing from either side closes a door that was opened from the other side.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class DoorInteractable : MonoBehaviour
{

	public float openAngleA = -90f;
	public float openAngleB = 90f;
	public float speed = 2f;
	[SerializeField] bool openDirection; // true would be right, false is left
	[SerializeField] bool isLocked;
	[SerializeField] DoorKey keyForThisDoor;
	private bool isOpen = false;
	private Quaternion closedRotationA, openRotationA;
	private Quaternion closedRotationB, openRotationB;
	private Coroutine currentCoroutineA, endCoroutineA;
	private Coroutine currentCoroutineB, endCoroutineB;

	void Start()
	{
		closedRotationA = transform.localRotation;
		// The open pose is the closed pose turned about local Y by openAngleA; with the defaults
		// of -90 and 90, the two open poses mirror each other.
		openRotationA = closedRotationA * Quaternion.Euler(0, openAngleA, 0);

		closedRotationB = transform.localRotation;
		openRotationB = closedRotationB * Quaternion.Euler(0, openAngleB, 0);
	}

	public void OnInteract(EDoorSide side)
	{
		if (isLocked)
		{
			// Find returns the matching key or null, and UnityEngine.Object's bool conversion
			// treats a null result as false.
			if (Singleton<GameManager>.Instance.collectedKeys.Find(key => key == keyForThisDoor))
			{
				// Unlocking uses up the interaction: the door only swings on the next interact.
				isLocked = false;
				Singleton<GameManager>.Instance.hudController.ShowNotification("You unlocked it!");
				return;
			}
			else
			{
				Singleton<GameManager>.Instance.hudController.ShowNotification("It's locked!");
				return;
			}
		}


		switch (side)
		{
			case EDoorSide.Left:
				ToggleDoorStopA();
				break;
			case EDoorSide.Right:
				ToggleDoorStopB();
				break;
			default:
				break;
		}		
	}
	public void PlayInteractSfx()
	{
		if (isLocked)
		{
			// DoorInteractableSide calls this before OnInteract, so isLocked still holds the state
			// from before this press, and the press that unlocks the door plays the key sound.
			AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["KeySound"], transform.position);
		}
		else
		{
			AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["DoorSound"], transform.position);
		}
	}

	public void Highlight()
	{
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterialDoor;
		GetComponent<MeshRenderer>().materials = allMaterials;
	}
	public void Unhighlight()
	{
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.defaultMaterial;
		GetComponent<MeshRenderer>().materials = allMaterials;
	}

	public void ToggleDoorStopA()
	{
		// Stopping both coroutines means only one swing writes localRotation at a time; a stopped
		// coroutine's field is not cleared, since only a swing that finishes sets its own field to
		// null.
		if (currentCoroutineA != null)
		{
			StopCoroutine(currentCoroutineA);
		}
		if (currentCoroutineB != null)
		{
			StopCoroutine(currentCoroutineB);
		}
		currentCoroutineA = StartCoroutine(ToggleDoorA());
	}

	public void ToggleDoorStopB()
	{
		if (currentCoroutineB != null)
		{
			StopCoroutine(currentCoroutineB);
		}
		if (currentCoroutineA != null)
		{
			StopCoroutine(currentCoroutineA);
		}
		currentCoroutineB = StartCoroutine(ToggleDoorB());
	}

	public IEnumerator ToggleDoorA()
	{
		// isOpen flips when the swing starts rather than when it ends, so interrupting a swing
		// with another interact reverses it from wherever the door currently is.
		Quaternion targetRotationA = isOpen ? closedRotationA : openRotationA;
		isOpen = !isOpen;

		while (Quaternion.Angle(transform.localRotation, targetRotationA) > 0.1f)
		{
			transform.localRotation = Quaternion.RotateTowards(
				transform.localRotation,
				targetRotationA,
				speed * 100 * Time.deltaTime);
			yield return null;
		}

		// The loop stops within 0.1 degrees of the target, so the rotation is snapped exactly onto
		// it here.
		transform.localRotation = targetRotationA;
		currentCoroutineA = null;
	}
	public IEnumerator ToggleDoorB()
	{
		Quaternion targetRotationB = isOpen ? closedRotationB : openRotationB;
		isOpen = !isOpen;

		while (Quaternion.Angle(transform.localRotation, targetRotationB) > 0.1f)
		{
			transform.localRotation = Quaternion.RotateTowards(
				transform.localRotation,
				targetRotationB,
				speed * 100 * Time.deltaTime);
			yield return null;
		}

		transform.localRotation = targetRotationB;
		currentCoroutineB = null;
	}
}
