/*
 * A readable note that freezes play while it is shown. Interacting sets timeScale to 0, shows the
 * canvas with the note text, and disables the player controller and selection manager. While the
 * note is open, each Update checks for Escape to hide the canvas, re-enable both components and
 * restore timeScale to 1.
 */
using StarterAssets;
using TMPro;
using UnityEngine;

public class InteractableNote : InteractableObject
{

	[SerializeField] string noteText;
	[SerializeField] TextMeshProUGUI textChild;
	[SerializeField] GameObject noteCanvas;

	[SerializeField] GameObject _Player;
	[SerializeField] GameObject selectionManager;
	[SerializeField] NoteType noteType;
	bool isPaused = false;
	FirstPersonController playerController;
	SelectionManager selectionManagerScript;




	/// <summary>
	/// Both serialized objects must be assigned, since their components are fetched here.
	/// </summary>
	private void Awake()
	{
		playerController = _Player.GetComponent<FirstPersonController>();
		selectionManagerScript = selectionManager.GetComponent<SelectionManager>();
	}

	protected override void Update()
	{
		base.Update();

		// Update still runs at timeScale 0, which is why Escape can be polled here; only an open
		// note does so.
		if (!isPaused)
			return;

		Unpause();

	}

	public override void OnInteract()
	{
		switch (noteType)
		{
			case NoteType.Armory:
			case NoteType.Kitchen:
			case NoteType.DungeonCellA:
			case NoteType.DungeonCellB:
				// This guard stops the note from reopening while it is already shown.
				if (isPaused)
					return;

				Debug.Log("Interact successful");
				Time.timeScale = 0;
				isPaused = true;
				noteCanvas.SetActive(true);

				playerController.enabled = false;
				selectionManagerScript.enabled = false;



				PlayInteractSfx();
				// Armory notes show fixed text; other types show the serialized noteText.
				textChild.text = noteType != NoteType.Armory ? noteText : "Be certain to abide by our routine shift schedule. \nRain is not a reason not to hear the bell, nor is it a valid excuse to forgo exterior rounds.\nOur Lord's absence does not justify slacking off.";
				break;

			default:
				break;
		}
	}

	void Unpause()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isPaused)
			{
				textChild.text = " ";
				noteCanvas.SetActive(false);
				playerController.enabled = true;
				selectionManagerScript.enabled = true;
				PlayInteractSfx();
				isPaused = false;
				Time.timeScale = 1;
			}
		}
	}

	public override void PlayInteractSfx()
	{
		AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["NotePickupSound"], transform.position);
	}

	public override void Highlight()
	{
		isHighlighted = true;
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterial;
		GetComponent<MeshRenderer>().materials = allMaterials;

	}
}
