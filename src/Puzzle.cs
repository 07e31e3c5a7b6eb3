/*
 * An interactable puzzle piece. For an unsolved ChessMurder puzzle, interacting moves this piece
 * onto the target piece's position and destroys the target. It also marks the puzzle solved, turns
 * off highlighting and frees the winch room key.
 */
using UnityEngine;

public class Puzzle : InteractableObject
{
    public PuzzleType puzzleType;
    [SerializeField] private GameObject targetChessPiece;
    [SerializeField] private GameObject chessPieceToMove;
    [SerializeField] private DoorKeyStuck winchRoomKey;
    [SerializeField] private bool isSolved;

    public override void OnInteract()
    {
        if (!isSolved && puzzleType == PuzzleType.ChessMurder)
        {
            transform.position = targetChessPiece.transform.position;

            if (targetChessPiece != null)
            {
                Destroy(targetChessPiece);
            }

            // isSolved makes later interactions skip this whole block.
            isSolved = true;
            canHighlight = false;
            winchRoomKey.SetIsStuck(false);
        }
    }

    /// <summary>
    /// Left empty, so this puzzle plays no interaction sound.
    /// </summary>
    public override void PlayInteractSfx()
    {
    }

    public override void Highlight()
    {
        isHighlighted = true;
        Material[] currentMaterials = GetComponent<MeshRenderer>().materials;
        currentMaterials[1] = Singleton<GameManager>.Instance.selectionManager.replacementMaterialPuzzle;
        GetComponent<MeshRenderer>().materials = currentMaterials;
    }
}
