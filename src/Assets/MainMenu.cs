/*
 * Handlers for the menu's buttons and controls: the slider starts at the mixer's exposed Volume
 * value, and moving it writes straight back to that parameter.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private AudioMixer audioMixer;

    [SerializeField] private Slider soundSlider;

    [SerializeField] private GameObject optionsMenu;

    private void Start()
    {
        audioMixer.GetFloat("Volume", out float volume);
        soundSlider.value = volume;
    }

    public void QuitGameButton()
    {
        Application.Quit();
    }

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("Volume", volume);
    }

    public void OpenOptionsMenu()
    {
        // Toggles, so the same button both opens and closes the options panel.
        optionsMenu.SetActive(!optionsMenu.activeSelf);
    }
}
