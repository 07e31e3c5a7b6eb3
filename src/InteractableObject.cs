using UnityEngine;

/**
 * Interface classs that any interactable classes should inherit from
 */
public abstract class InteractableObject : MonoBehaviour
{
	/// <summary>
	/// Cleared at the end of every Update, so a caller must set it each frame to keep the object
	/// highlighted.
	/// </summary>
	protected bool highlightOnThisFrame;
	protected bool isHighlighted = false;
	protected bool canHighlight = true;
	public abstract void OnInteract();
	public abstract void PlayInteractSfx();
	public abstract void Highlight();

	protected virtual void Update()
	{
		if (highlightOnThisFrame)
		{
			// Highlight runs only on the change to highlighted, not every frame.
			if(!isHighlighted && canHighlight)
				Highlight();
		}
		else
		{
			if (isHighlighted)
			{
				Unhighlight();
			}
		}
		this.highlightOnThisFrame = false;
	}

	public virtual void Unhighlight()
	{
		isHighlighted = false;
		Material[] allMaterials = GetComponent<MeshRenderer>().materials;
		// Same slot-1 rule as Highlight: at least two materials are needed.
		allMaterials[1] = Singleton<GameManager>.Instance.selectionManager.defaultMaterial;
		GetComponent<MeshRenderer>().materials = allMaterials;
	}

	// If you're highlighting or unhighlighting something that is on 
	// a persistent loop/keeping track of if the object has been interacted with,
	// use this since it is called last in the Update cycle
	public virtual void HighlightOnThisFrame(bool highlight)
	{
		this.highlightOnThisFrame = highlight;
	}
}
