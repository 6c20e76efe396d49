/*
 * Runs a looping day cycle. A timer wraps within the cycle duration, and its fraction of the cycle
 * drives flat ambient light through a curve and the fog and background colour through a gradient.
 * Player reads TemperatureMultiplier from the singleton.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    public static DayNightCycle instance;

    [Header("Time")]
    [SerializeField, Min(1f)] private float _cycleDuration = 120f;
    [SerializeField, Range(0f, 1f)] private float _startTime;

    [Header("Ambient Lighting")]
    [SerializeField] private Color _ambientColor = Color.white;
    [SerializeField] private AnimationCurve _ambientCurve;
    [SerializeField] private float _minAmbientIntensity = 0.1f;
    [SerializeField] private float _maxAmbientIntensity = 1f;

    [Header("Environment")]
    [SerializeField] private Gradient _environmentGradient;

    /// <summary>
    /// A curve value of 1 gives 0 and a curve value of 0 gives 2, so the cold grows as the curve
    /// falls.
    /// </summary>
    public float TemperatureMultiplier => (1 - _ambientCurve.Evaluate(_cycleTime / _cycleDuration)) * 2;

    private Camera _mainCamera;
    private float _cycleTime;

    private void Awake() {
        instance = this;

        _mainCamera = Camera.main;
        // _startTime is a fraction of the cycle, so 0.25 of a 120 s cycle starts at 30 s.
        _cycleTime = _startTime * _cycleDuration;

        // Flat ambient mode and solid-colour clearing make ambientLight and backgroundColor the
        // values that are shown.
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
        _mainCamera.clearFlags = CameraClearFlags.SolidColor;
    }

    private void Update()
    {
        _cycleTime = Mathf.Repeat(_cycleTime + Time.deltaTime, _cycleDuration);

        float t = _cycleTime / _cycleDuration;

        float ambientIntensity = Mathf.Lerp(
            _minAmbientIntensity,
            _maxAmbientIntensity,
            _ambientCurve.Evaluate(t)
        );

        RenderSettings.ambientLight = _ambientColor * ambientIntensity;

        Color envColor = _environmentGradient.Evaluate(t);

        RenderSettings.fogColor = envColor;
        _mainCamera.backgroundColor = envColor;
    }
}
