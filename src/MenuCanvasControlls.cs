/*
 * The volume slider sets both the global sound volume and the menu music. It is applied once in
 * Awake so the slider's starting value takes effect. Play loads scene build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuCanvasControlls : MonoBehaviour
{
    [SerializeField] private Slider _volumeSlider;
    [SerializeField] private AudioSource _source;

    private void Awake()
    {
        VolumeSliderValueChanged();
    }

    public void PlayBtnClick()
    {
        SceneManager.LoadScene(1);
    }

    public void VolumeSliderValueChanged()
    {
        GameSettings.soundVolume = _volumeSlider.value;
        _source.volume = _volumeSlider.value;
    }
}
