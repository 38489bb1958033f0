/*
 * Shows the Character's lives as its first five children. Refresh turns on exactly those whose
 * index is below the current Lives, so 3 lives shows children 0 to 2. Character calls Refresh
 * whenever its Lives is set.
 */
using UnityEngine;

public class LivesBar : MonoBehaviour
{
    private Character character;
    private Transform[] hearts = new Transform[5];

    private void Awake()
    {
        character = FindObjectOfType<Character>();
        for (int i = 0; i < hearts.Length; i++) {
            hearts[i] = transform.GetChild(i);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            if (i < character.Lives)
            {
                hearts[i].gameObject.SetActive(true);
            }
            else
            {
                hearts[i].gameObject.SetActive(false);
            }
        }
    }
}
