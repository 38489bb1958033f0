/*
 * A breakable object that loses a life to any bullet, whoever fired it. It swaps between three
 * child visuals as its lives fall from 3 to 1 and dies at zero or below. Update polls Lives every
 * frame instead of ReceiveDamage reacting to each hit.
 */
using UnityEngine;

public class DestroyObject : Monster
{
    [SerializeField]
    private GameObject sprite1;
    [SerializeField]
    private GameObject sprite2;
    [SerializeField]
    private GameObject sprite3;

    Rigidbody2D rigidbody;

    [SerializeField] 
    private int lives = 3;

    public int Lives
    {
        set
        {
            if (value <= 5)
                lives = value;
        }
        get
        {
            return lives;
        }
    }
         
    protected override void Awake()    
    {
         rigidbody = GetComponent<Rigidbody2D>();
     }

    protected override void Start()
    {
    }

    protected override void Update()
    {
        // At 2 lives the first visual gives way to the second; at 1 the second gives way to the
        // third.
        if (Lives == 2)
        {
            sprite1.SetActive(false);
            sprite2.SetActive(true);
        } else if (Lives == 1)
        {
            sprite2.SetActive(false);
            sprite3.SetActive(true);
        }
        else if (Lives <= 0)
        {
            Die();
        }
        
    }

    public override void ReceiveDamage()
    {
        Lives--;
        SoundManager.PlaySound("Crash");
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        // The base trigger is replaced, so touching a Character does not hurt it.
        if (bullet)
        {
            ReceiveDamage();
        }
    }
}
