/*
 * Base for enemies: empty virtual Unity hooks for subclasses, plus a trigger that takes damage
 * from "Player"-tagged bullets and damages any Character it touches. Caretaker, Sister and
 * DestroyObject override this trigger without calling it, so none of them deal contact damage.
 */
using UnityEngine;

public class Monster : Unit
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }
    
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        if (bullet && bullet.Parent && bullet.Parent != gameObject && bullet.Parent.tag == "Player")
        {
            ReceiveDamage();
        }

        Character character = collider.GetComponent<Character>();
        if (character)
        {
            character.ReceiveDamage();
        }

        
    }
}
