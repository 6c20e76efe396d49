using UnityEngine;

/// <summary>
/// Trigger covering the hut's inside: tells the player when it is indoors and how much the furnace
/// warms it there.
/// </summary>
public class WarmZone : MonoBehaviour
{
    public static WarmZone Instance;

    [SerializeField] private float _warmMultiplier = 4;
    [SerializeField, Range(0f, 1f)] private float _openDoorMultiplier = 0.5f;

    /// <summary>
    /// Furnace intensity times the multiplier, lowered while the door is open; e.g. intensity 1
    /// gives 4 with the door shut and 2 with it open.
    /// </summary>
    public float finalWarm => Furnace.Instance.intensity * _warmMultiplier * (HutDoor.Instance._isOpen ? _openDoorMultiplier : 1);

    private void Awake() => Instance = this;

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent<Player>(out Player player)) player._isOutside = false;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.TryGetComponent<Player>(out Player player)) player._isOutside = true;
    }
}
