/*
 * Every half second tints the overlay red with an alpha of half the missing health: hp 100 shows
 * nothing, hp 40 gives 0.3, and hp at or below 0 gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HPEffects : MonoBehaviour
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
            _image.color = new Color(1, 0, 0, (1 - Mathf.Clamp(Player.Instance._hp, 0, 100) / 100) * 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
