/*
 * Base for clickable objects. InteractionCaster calls the two handlers, which raise events that
 * subclasses or the inspector subscribe to.
 */
using UnityEngine;
using UnityEngine.Events;
public class Interactable : MonoBehaviour
{
    public UnityEvent OnLMBInteraction;
    public UnityEvent OnRMBInteraction;

    public void HandleLMBInteraction()
    {
        OnLMBInteraction?.Invoke();
    }

    public void HandleRMBInteraction()
    {
        OnRMBInteraction?.Invoke();
    }
}
