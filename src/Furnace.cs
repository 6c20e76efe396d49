/*
 * While intensity is positive, each frame drives the light, fire sound and particle rates from it
 * and burns down both intensity and remaining duration. Fuel items entering the trigger add to
 * both values.
 */
using UnityEngine;

public class Furnace : MonoBehaviour
{
    public static Furnace Instance;

    [SerializeField] private float _maxDuration = 600;

    public float intensity;
    public float fireDuration;

    [SerializeField] private Light _light;
    [SerializeField] private ParticleSystem _firePS;
    [SerializeField] private ParticleSystem _smokePS;

    [SerializeField] private AudioSource _fireSource;

    ParticleSystem.EmissionModule _fireEmission;
    ParticleSystem.EmissionModule _smokeEmission;

    private void Awake()
    {
        Instance = this;

        _fireEmission = _firePS.emission;
        _smokeEmission = _smokePS.emission;
    }

    private void Update()
    {
        if (intensity <= 0)
        {
            _light.intensity = 0;
            _fireSource.volume = 0;
            _fireEmission.rateOverTime = 0;
            _smokeEmission.rateOverTime = 0;
        }
        else
        {
            // Half the intensity sets loudness before the global volume: intensity 1 with volume
            // 0.1 plays at 0.05.
            _fireSource.volume = Mathf.Clamp(intensity / 2, 0 , 1) * GameSettings.soundVolume;
            _light.intensity = intensity;
            _fireEmission.rateOverTime = intensity * 10;
            _smokeEmission.rateOverTime = intensity * 5;
            // Intensity shrinks by the share of remaining duration that has elapsed: intensity 2
            // with duration 100 s loses 0.0004 in a 0.02 s frame.
            intensity -= intensity / fireDuration * Time.deltaTime;
            fireDuration -= Time.deltaTime;
            fireDuration = Mathf.Clamp(fireDuration, 0, _maxDuration);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Nothing is consumed once the fire is out. While it burns, every object entering is
        // destroyed, but only sticks and wood add fuel.
        if (intensity <= 0) return;

        if (other.TryGetComponent<StickItem>(out StickItem stick))
        {
            intensity += stick.intensityValue;
            fireDuration += stick.durationValue;
        }
        else if (other.TryGetComponent<WoodItem>(out WoodItem wood))
        {
            intensity += wood.intensityValue;
            fireDuration += wood.durationValue;
        }

        Destroy(other.gameObject);
    }
}
