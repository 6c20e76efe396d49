/*
 * Drives a first-person rigidbody. Update turns mouse and keys into yaw, clamped pitch and a
 * normalized move input. FixedUpdate turns these into horizontal velocity scaled by the
 * inventory's speed multiplier, and LateUpdate places the detached main camera at the body plus a
 * yaw-rotated offset. A random footstep sound plays each time grounded travel with movement input
 * adds up to the step distance.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class FPSController : MonoBehaviour
{
    public static FPSController instance;

    [Header("Movement")]
    [SerializeField] private float _moveSpeed = 5f;

    [Header("Mouse Look")]
    [SerializeField] private float _mouseSensitivity = 2f;
    /// <summary>
    /// These are pitch limits in degrees. Negative pitch looks up, so the view ranges from 60
    /// degrees up to 80 degrees down.
    /// </summary>
    [SerializeField] private float _verticalLimitUp = -60;
    [SerializeField] private float _verticalLimitDown = 80f;

    [Header("Footsteps")]
    [SerializeField] private AudioClip[] StepSounds;
    [SerializeField] private float _stepDistance = 2;

    [SerializeField] private LayerMask _groundMask = ~0;

    private Transform _playerCamera;
    private Rigidbody _rb;
    private CapsuleCollider _capsuleCollider;

    private Vector2 _moveInput;
    private Vector3 _cameraOffset;

    private float _cameraRotationX = 0f;
    private float _playerRotationY = 0f;

    private Vector3 _lastPosition;

    private float _distanceTraveled;

    private void Awake()
    {
        instance = this;

        _rb = GetComponent<Rigidbody>();
        _capsuleCollider = GetComponent<CapsuleCollider>();

        _rb.interpolation = RigidbodyInterpolation.Interpolate;
        // Physics may only turn the body around Y, which keeps the capsule upright.
        _rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

        _playerCamera = Camera.main.transform;
        // The camera's starting local position becomes the offset that LateUpdate reapplies every
        // frame after the camera is unparented.
        _cameraOffset = _playerCamera.localPosition;

        _playerRotationY = transform.eulerAngles.y;
        // The camera is unparented while keeping its world pose, so from here on only LateUpdate
        // positions and rotates it.
        _playerCamera.SetParent(null, true);

        _lastPosition = _rb.position;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * _mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * _mouseSensitivity;

        _playerRotationY += mouseX;
        _cameraRotationX -= mouseY;
        _cameraRotationX = Mathf.Clamp(_cameraRotationX, _verticalLimitUp, _verticalLimitDown);

        _moveInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).normalized;
    }

    private void FixedUpdate()
    {
        Quaternion rotation = Quaternion.Euler(0, _playerRotationY, 0);
        Vector3 move = rotation * new Vector3(_moveInput.x, 0, _moveInput.y) * (_moveSpeed * Inventory.Instance.GetSpeedMultiplier());

        // Keeping the current vertical velocity means gravity and falling are not overwritten by
        // input.
        _rb.linearVelocity = new Vector3(move.x, _rb.linearVelocity.y, move.z);
        _rb.MoveRotation(rotation);

        UpdateFootsteps();
    }

    private void LateUpdate()
    {
        Quaternion rotationY = Quaternion.Euler(0, _playerRotationY, 0);
        
        _playerCamera.position = transform.position + rotationY * _cameraOffset;
        _playerCamera.rotation = Quaternion.Euler(_cameraRotationX, _playerRotationY, 0);
    }

    private void UpdateFootsteps()
    {
        Vector3 currentPosition = _rb.position;
        Vector3 delta = currentPosition - _lastPosition;
        delta.y = 0;

        _lastPosition = currentPosition;

        // _lastPosition is already updated, so movement while idle or airborne is discarded rather
        // than counted later.
        if (_moveInput.sqrMagnitude < 0.01f || !IsGrounded()) return;

        _distanceTraveled += delta.magnitude;

        if (_distanceTraveled >= _stepDistance) {
            // The overshoot is kept: 2.3 units with a step distance of 2 leaves 0.3 toward the
            // next step. The 0.01 floor keeps the modulo away from zero.
            _distanceTraveled %= Mathf.Max(_stepDistance, 0.01f);

            if (StepSounds.Length > 0) {
                AudioClip clip = StepSounds[Random.Range(0, StepSounds.Length)];
                SoundManager.instance.PlayClip(clip, transform.position);
            }
        }
    }

    private bool IsGrounded()
    {
        const float skin = 0.1f;
        const float maxDist = 0.2f;
        const float radiusScale = 0.9f;

        Vector3 centerWorld = transform.TransformPoint(_capsuleCollider.center);

        float horizontalScale = Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.z));
        float radiusWorld = _capsuleCollider.radius * horizontalScale;

        float heightWorld = _capsuleCollider.height * Mathf.Abs(transform.lossyScale.y);

        float hemiDistance = Mathf.Max(0f, heightWorld * 0.5f - radiusWorld);

        // The cast starts at the lower hemisphere centre raised by skin. With height 2, radius 0.5
        // and unit scale, the 0.45 sphere starts with its bottom 0.85 below the centre and sweeps
        // 0.2, reaching 0.05 below the capsule's foot.
        Vector3 startPoint = centerWorld - Vector3.up * hemiDistance + Vector3.up * skin;

        return Physics.SphereCast(startPoint, radiusWorld * radiusScale, Vector3.down,
                                  out RaycastHit _, maxDist, _groundMask, QueryTriggerInteraction.Ignore);
    }
}
