/*
 * Toggles pause with a configured key and starts paused on the first Update. Every frame it
 * applies the state: it shows or hides the panel, disables or enables the Character, and sets
 * Time.timeScale to 0 or 1. ButtonManager resumes the game by clearing isPaused, which the next
 * Update applies.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    [HideInInspector]
    public bool isPaused;
    
    [SerializeField]
    private KeyCode pauseButton;

    [SerializeField]
    private GameObject panelPause;

    private bool isFirstFrame = true;

    [SerializeField]
    private GameObject player;

    private Character character;


    private void Start()
    {
        character = player.GetComponent<Character>();
    }

    void Update()
    {
        if (isFirstFrame)
        {
            // The first frame forces isPaused true, so the game opens on the menu.
            isPaused = isFirstFrame;
            isFirstFrame = false;
        }

        if (Input.GetKeyDown(pauseButton))
        {
            isPaused = !isPaused;
        }
        
        if (isPaused)
        {
            menuOn();
        }
        else
        {
            menuOff();
        }
    }

    void menuOn()
    {
        // Disabling the Character stops its Update, so player input is ignored while paused.
        character.enabled = false;
        panelPause.SetActive(true);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 0.0f;
    }

    void menuOff()
    {
        Cursor.visible = false;
        panelPause.SetActive(false);
        character.enabled = true;
        Time.timeScale = 1.0f;

    }
}
