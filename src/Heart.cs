/*
 * A pickup that gives a touching Character one life, plays the "hill" sound and removes itself.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Character character = collider.GetComponent<Character>();
        if (character)
        {
            character.Lives++;
            SoundManager.PlaySound("hill");
            Destroy(gameObject);
        }
    }
}
