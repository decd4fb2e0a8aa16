/*
 * Escape toggles the pause panel, hides options and sets timeScale to zero, which stops physics
 * and MovePlayer's deltaTime-based movement; closing also saves the mixer volume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PauseMenu : MonoBehaviour
{
    private bool isMenuOpened = false;

    [SerializeField] private GameObject pauseMenu;

    [SerializeField] private GameObject optionsMenu;

    [SerializeField] private AudioMixer audioMixer;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isMenuOpened = !isMenuOpened;
            if(!isMenuOpened)
            {
                audioMixer.GetFloat("Volume", out float volume);
                SaveSystem.SaveVolume(volume);
            }
            pauseMenu.SetActive(isMenuOpened);
            optionsMenu.SetActive(false);
            Time.timeScale = isMenuOpened ? 0 : 1;
        }
    }
}
