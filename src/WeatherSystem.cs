using System.Collections;
using UnityEngine;

/// <summary>
/// Snow and wind strength, each in 0..1, rolled anew every _changeInterval seconds.
/// </summary>
public class WeatherSystem : MonoBehaviour
{
    public static WeatherSystem Instance;

    [SerializeField, Min(1f)] private float _changeInterval = 30;

    public float CurrentSnow { get; private set; }
    public float CurrentWind { get; private set; }

    private void Awake()
    {
        Instance = this;
        // Rolled on Awake so the player's first temperature tick already feels the weather.
        ChangeWeather();
    }

    private void Start() => StartCoroutine(WeatherTimer());

    private IEnumerator WeatherTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(_changeInterval);
            ChangeWeather();
        }
    }

    private void ChangeWeather()
    {
        CurrentSnow = Random.value;
        CurrentWind = Random.value;
    }
}
