/*
 * Every half second sets the overlay's alpha from the player's temperature: 100 gives a clear
 * overlay, 25 gives 0.75, and anything at or below 0 gives fully opaque white.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FreezeVignette : MonoBehaviour
{
    private Image _image;

    private void Awake()
    {
        _image = GetComponent<Image>();
    }

    private void Start()
    {
        StartCoroutine(ApplyEffectTimer());
    }

    private IEnumerator ApplyEffectTimer()
    {
        while (true)
        {
            _image.color = new Color(1, 1, 1, 1 - Mathf.Clamp(Player.Instance._temperature, 0, 100) / 100);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
