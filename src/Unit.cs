/*
 * Base for anything that can be damaged: by default one hit destroys the object, while subclasses
 * override ReceiveDamage to count lives and call Die at zero. The enums below name the integer
 * states written to the Animator by Caretaker, Sister and Character.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    public virtual void ReceiveDamage()
    {
        Die();
    }
 
    protected virtual void Die()
    {
        Destroy(gameObject);
    }

}

public enum CharState {
    Move,
    Attack
}

public enum CharState1
{
    Idle,
    Shoot
}
public enum CharState2 {
    Idle,
    Run,
    Jump,
    Shoot,
    Climb,
    Climb_Idle
}
