/*
 * A Loot variant that reports its steal to the GameManager with the special flag set. It plays a
 * different pickup sound and highlights with the crown material, and it inherits its value
 * handling from Loot.
 */
using UnityEngine;

public class SpecialLoot : Loot
{
    public override void OnInteract()
    {
        Singleton<GameManager>.Instance.OnSteal(this, true);
        
        PlayInteractSfx();

        Destroy(gameObject);
    }

    public override void PlayInteractSfx()
    {
        AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["SpecialPickupSound"], transform.position);
    }

    public override void Highlight()
    {
        isHighlighted = true;
        Material[] currentMaterials = GetComponent<MeshRenderer>().materials;
        currentMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterialCrown;
        GetComponent<MeshRenderer>().materials = currentMaterials;
    }
}
