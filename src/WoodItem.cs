/*
 * Wood pickup that works like StickItem but goes to the inventory's wood slots. Its fuel values
 * are rolled once in Awake and read by Furnace when the piece enters it.
 */
using UnityEngine;

public class WoodItem : Interactable
{
    private Collider _collider;
    private Rigidbody _rb;

    [SerializeField] private float _minIntensityValue = 0.05f;
    [SerializeField] private float _maxIntensityValue = 0.1f;

    [SerializeField] private float _minDurationValue = 30;
    [SerializeField] private float _maxDurationValue = 40;

    public float intensityValue;
    public float durationValue;

    private void Awake() {
        OnRMBInteraction.AddListener(Pick);

        _collider = GetComponent<Collider>();
        _rb = GetComponent<Rigidbody>();

        intensityValue = Random.Range(_minIntensityValue, _maxIntensityValue);
        durationValue = Random.Range(_minDurationValue, _maxDurationValue);
    }

    private void Pick()
    {
        if (Inventory.Instance.TryAddWood(transform))
        {
            // Turning the collider off and making the body kinematic lets the piece ride in its
            // slot without colliding or falling.
            _collider.enabled = false;
            _rb.isKinematic = true;
        }
    }

    public void Drop()
    {
        transform.parent = null;
        _collider.enabled = true;
        _rb.isKinematic = false;
        // The drop pushes the piece along the inventory's facing, scaled by _dropForce.
        _rb.AddForce(Inventory.Instance.transform.forward * Inventory.Instance._dropForce);
    }

    private void OnDestroy() => OnRMBInteraction.RemoveListener(Pick);
}
