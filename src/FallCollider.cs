/*
 * A trigger that restarts the level by reloading the "Game" scene when a Character enters it;
 * other units pass through.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FallCollider : MonoBehaviour
{
    

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Unit unit = collider.GetComponent<Unit>();
        if (unit && unit is Character)
        {
            SceneManager.LoadScene("Game");
        }
    }
}
