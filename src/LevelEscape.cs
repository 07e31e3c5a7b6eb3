/*
 * An exit point that ends the level through OnPlayerEscape only when GameManager reports the
 * mission complete, and otherwise shows a notice; it plays no sound and highlights with the door
 * material.
 */
using StarterAssets;
using UnityEngine;

public class LevelEscape : InteractableObject
{
	public override void OnInteract()
	{
		if (Singleton<GameManager>.Instance.IsMissionComplete())
		{
			Singleton<GameManager>.Instance.OnPlayerEscape();
		}
		else
		{
			Singleton<GameManager>.Instance.hudController.ShowNotification("I cannot leave just yet.");
		}
	}

	public override void PlayInteractSfx()
	{
		
	}

	public override void Highlight()
	{
		isHighlighted = true;
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterialDoor;
		GetComponent<MeshRenderer>().materials = allMaterials;
	}
}
