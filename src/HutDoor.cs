/*
 * Right-click interaction turns the door about its local Z axis at _animationSpeed degrees per
 * second. After about 85 degrees it flips _isOpen, so the next swing goes the other way.
 */
using System.Collections;
using UnityEngine;

public class HutDoor : Interactable
{
    public static HutDoor Instance;

    [SerializeField] private float _animationSpeed = 20;
    public bool _isOpen;

    private Coroutine _activeAnim;

    private void Awake()
    {
        Instance = this;

        OnRMBInteraction.AddListener(ChangeState);
    }

    private void ChangeState() {
        // Clicks during a running swing are ignored, so swings never overlap or reverse midway.
        if (_activeAnim == null) {
            _activeAnim = StartCoroutine(Animation());
        }
    }

    private IEnumerator Animation() {
        float angle = 0;

        while (angle < 85) {

            if (_isOpen)
                transform.Rotate(0, 0, -_animationSpeed * Time.deltaTime);
            else
                transform.Rotate(0, 0, _animationSpeed * Time.deltaTime);

            yield return null;
            
            angle += _animationSpeed * Time.deltaTime;
        }

        _isOpen = !_isOpen;
        _activeAnim = null;
    }

    private void OnDestroy()
    {
        // Removes the listener that Awake added.
        OnRMBInteraction.RemoveListener(ChangeState);
    }
}
