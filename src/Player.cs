/*
 * Once per second, a coroutine lowers temperature by snow plus wind scaled by the day multiplier
 * and adds warmth when indoors. A temperature below zero then deals health damage.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player Instance;

    public bool _isOutside = true;
    [SerializeField] private float _freezeDamage = 5;

    public float _hp = 100;
    public float _temperature = 100;
    public float _oxygen = 100;

    [SerializeField] private GameObject _gameOverPanel;

    private void Awake() => Instance = this;

    private void Start() => StartCoroutine(Temperature());

    private IEnumerator Temperature()
    {
        while (true)
        {
            float warmth;
            if (_isOutside)
                warmth = 0;
            else
                warmth = WarmZone.Instance.finalWarm;

            // Snow 1, wind 0.5 and a multiplier of 2 outdoors give -3 per second.
            float modifier = -(WeatherSystem.Instance.CurrentSnow + WeatherSystem.Instance.CurrentWind) * DayNightCycle.instance.TemperatureMultiplier + warmth;
            _temperature += modifier;

            Debug.Log(modifier);

            _temperature = Mathf.Clamp(_temperature, -100, 100);

            if(_temperature<0)
                GetDamage(_freezeDamage * (Mathf.Abs(_temperature) / 100));

            yield return new WaitForSeconds(1);
        }
    }

    public void GetDamage(float damage)
    {
        // A hit at least equal to the remaining hp shows the game-over panel instead of
        // subtracting.
        if (_hp > damage)
            _hp -= damage;
        else
            _gameOverPanel.SetActive(true);
    }
}
