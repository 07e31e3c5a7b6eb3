/*
 * A collectible worth m_value. On interact it reports itself to the GameManager as an ordinary
 * steal, plays a pickup sound and destroys its GameObject.
 */
using UnityEngine;

public class Loot : InteractableObject
{
    [SerializeField] private int m_value;

    public override void OnInteract()
    {
        Singleton<GameManager>.Instance.OnSteal(this, false);

        PlayInteractSfx();

        Destroy(gameObject);
    }

    public override void PlayInteractSfx()
    {
        AudioSource.PlayClipAtPoint(AudioManager.sfxAudioClipsLookup["NormalPickupSound"],transform.position);
    }

    public override void Highlight()
    {
        isHighlighted = true;
        // Replacing slot 1 needs the renderer to have at least two materials. The materials
        // property returns a copy, so the edited array has to be assigned back.
        Material[] currentMaterials = GetComponent<MeshRenderer>().materials;
        currentMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterialCoins;
        GetComponent<MeshRenderer>().materials = currentMaterials;
    }

    public int GetValue() { return m_value; }
    public void SetValue(int value) { m_value = value; }
}
