/*
 * Each frame casts a ray forward up to _interactionDistance and passes a left or right click to
 * any Interactable it hits. Left click wins when both buttons are pressed in the same frame.
 */
using UnityEngine;

public class InteractionCaster : MonoBehaviour
{
    [SerializeField] private float _interactionDistance = 2f;

    private void Update()
    {
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, _interactionDistance)) {
            if (hit.collider.TryGetComponent<Interactable>(out Interactable comp))
            {
                if (Input.GetMouseButtonDown(0)) comp.HandleLMBInteraction();
                else if (Input.GetMouseButtonDown(1)) comp.HandleRMBInteraction();
            }
        }
    }
}
