/*
 * Caches the CharacterController in Awake; Update has no body, so the speed and rotation fields
 * are only stored.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Vector3 gravity, direction;
    private CharacterController controller;

    [SerializeField] private float movementSpeed = 5f, rotation = 360f;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        
    }
}
