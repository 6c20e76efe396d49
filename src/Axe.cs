/*
 * Plays the axe attack animation on left click. While _canDamage is set, it casts a 2-unit ray
 * along the camera's view and damages the first tree log it hits, playing a random chop sound at
 * the hit point.
 */
using UnityEngine;

public class Axe : MonoBehaviour
{
    [SerializeField] private float _damage;
    [SerializeField] private bool _canDamage;

    [SerializeField] private AudioClip[] Sounds;

    private Animator _animator;
    private Transform _cameraTransform;

    private void Awake() {
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        _cameraTransform = Camera.main.transform; 
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            _animator.SetTrigger("Attack");
        }

        if (_canDamage && Physics.Raycast(_cameraTransform.position, _cameraTransform.forward, out RaycastHit hit, 2f)) {
            
            if (hit.collider.TryGetComponent<TreeLog>(out TreeLog treelog)) {
                treelog.GetDamage(_damage);         

                SoundManager.instance.PlayClip(Sounds[Random.Range(0, Sounds.Length)], hit.point);
                // Clearing this stops the ray from damaging the log again on every later frame it
                // touches the log.
                _canDamage = false;
            }
            
        }
    }
}
