/*
 * Lets the player hide in a wardrobe, with isPlayerInside choosing the branch. Entering turns off
 * collision between the player and the entrance collider and teleports the player inside, facing
 * the wardrobe's rotation. It then freezes movement and enables the exit collider. Leaving
 * reverses those steps at the exit marker.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using static UnityEngine.Rendering.DebugUI;

public class WardrobeHidingSpot : InteractableObject
{
	Vector3 hidingSpotEnterDestination;
	Vector3 hidingSpotExitDestination;
	bool isPlayerInside = false;
	BoxCollider wardrobeEnterCollider;
	BoxCollider wardrobeExitCollider;

	void Start()
	{
		// Child objects with these exact names must exist; otherwise Find returns null and reading
		// .position throws.
		hidingSpotEnterDestination = transform.Find("Hiding Spot Enter Destination").position;
		hidingSpotExitDestination = transform.Find("Hiding Spot Exit Destination").position;
		var box = GetComponents<BoxCollider>().ToList<BoxCollider>();
		// The order of the BoxCollider components decides which one is the entrance and which is
		// the exit, and at least two are needed.
		wardrobeEnterCollider = box[0];
		wardrobeExitCollider = box[1];
	}

	public override void OnInteract()
	{
		if (!isPlayerInside)
		{

			Physics.IgnoreCollision(wardrobeEnterCollider, Singleton<GameManager>.Instance.player.GetComponent<CharacterController>(), true);

			Singleton<GameManager>.Instance.player.transform.SetPositionAndRotation(hidingSpotEnterDestination, transform.rotation);

			// Pushes the teleport to physics at once, so the CharacterController's collider
			// matches the new position before it moves again.
			Physics.SyncTransforms();

			Singleton<GameManager>.Instance.player.DisableMovementAndJump();

			wardrobeExitCollider.enabled = true;

			isPlayerInside = true;
		}
		else
		{
			Singleton<GameManager>.Instance.player.EnableMovementAndJump();

			Singleton<GameManager>.Instance.player.transform.position = hidingSpotExitDestination;

			Physics.SyncTransforms();

			// Collision with the entrance is restored only after the player has been moved
			// outside.
			Physics.IgnoreCollision(wardrobeEnterCollider, Singleton<GameManager>.Instance.player.GetComponent<CharacterController>(), false);

			wardrobeExitCollider.enabled = false;

			isPlayerInside = false;
		}
	}

	public override void PlayInteractSfx()
	{
	}

	public override void Highlight()
	{
		isHighlighted = true;
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterial;
		GetComponent<MeshRenderer>().materials = allMaterials;
	}
}
