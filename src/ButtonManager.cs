/*
 * Button handlers that resume the game by clearing a Pause component's flag, or that quit the
 * application.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    public void PlayGame(GameObject obj)
    {
        obj.GetComponent<Pause>().isPaused = false;
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
