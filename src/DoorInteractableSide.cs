/*
 * A per-side trigger for a door: it forwards interaction, sound and highlight calls to the parent
 * DoorInteractable, passing its configured side so the door knows which way to swing.
 */
using UnityEngine;

public class DoorInteractableSide : InteractableObject
{
	[SerializeField] DoorInteractable parentDoor; // reference to the parent/door superclass
	[SerializeField] EDoorSide doorSide;
	public override void OnInteract()
	{
		// Sound plays first, so the parent still sees the lock state from before this press when
		// it chooses the clip.
		PlayInteractSfx();
		parentDoor.OnInteract(doorSide);
	}

	public override void PlayInteractSfx()
	{
		parentDoor.PlayInteractSfx();
	}

	public override void Highlight()
	{
		isHighlighted = true;
		parentDoor.Highlight();
	}
	public override void Unhighlight()
	{
		isHighlighted = false;
		parentDoor.Unhighlight();
	}
}
