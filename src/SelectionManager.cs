/*
 * Holds the highlight materials that interactables read. Each frame it casts a 3-unit ray from the
 * camera root and asks the first InteractableObject hit to highlight for that frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectionManager : MonoBehaviour
{
    [SerializeField] private Transform playerCameraRoot;

    public Material replacementMaterial;
    public Material defaultMaterial;
    public Material replacementMaterialCoins;
    public Material replacementMaterialCrown;
    public Material replacementMaterialDoor;
    public Material replacementMaterialPuzzle;

    [SerializeField] private Ray highlightRay;
    [SerializeField] private RaycastHit highlightRayHit;

    private void Update()
    {
        highlightRay = new Ray(playerCameraRoot.position, playerCameraRoot.forward);
        // The && short-circuits, so TryGetComponent runs only when the ray hit something and
        // highlightRayHit is valid.
        if (Physics.Raycast(highlightRay, out highlightRayHit, 3f) && highlightRayHit.collider.TryGetComponent(out InteractableObject interactableObject))
        {
            interactableObject.HighlightOnThisFrame(true);
        }
    }
}
