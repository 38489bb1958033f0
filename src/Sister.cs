/*
 * A stationary ranged enemy that throws a "Bullet1" projectile at target every `rate` frames while
 * the player is within zone. Only "Player"-tagged bullets hurt it. Each Update checks for death,
 * redoes the range check, resets the animation to Idle and switches to Shoot while attacking.
 * Lives starts at 3, and the setter ignores values above 5.
 */
using UnityEngine;

public class Sister : Monster
{
    [SerializeField]
    private int lives = 3;

    private int framesSinceShot;
    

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
    [SerializeField]
    public int rate = 2;

    [SerializeField]
    private float zone = 2.0f;

    private Animator animator;

    [SerializeField]
    public Transform target;
    [SerializeField]
    public LayerMask whatIsPlayer;

    private Bullet bullet;

    public bool isAttack;

    private Rigidbody2D rbody;
    
    
    
    private CharState1 State1
    {
        get { return (CharState1)animator.GetInteger("State1"); }
        set { animator.SetInteger("State1", (int)value); }
    }
    
    protected override void Awake()
    {
         animator = GetComponent<Animator>();
         bullet = Resources.Load<Bullet>("Bullet1");
         rbody = GetComponent<Rigidbody2D>();
    }

    protected override void Start()
    {
        
    }
    // Update is called once per frame
    protected override void Update()
    {
        if (Lives == 0)
            Die();
        // This overwrites isAttack every frame, so the true set by ReceiveDamage only lasts until
        // the next Update.
        CheckAttack();
        State1 = CharState1.Idle;
        // With the default rate of 2, a throw happens every second frame in range: the counter
        // goes to 1, then 2 fires and resets it. The counter keeps its value while the player is
        // out of range.
        if (isAttack && Time.timeScale != 0)
        {
            State1 = CharState1.Shoot;
            framesSinceShot++;
            // Uses ==, so framesSinceShot must start below rate or no shot is ever fired.
            if (framesSinceShot == rate)
            {
                framesSinceShot = 0;
                Shoot();
            }
        }
    }

    public override void ReceiveDamage()
    {
        Lives--;
        SoundManager.PlaySound("Enemy");
        rbody.velocity = Vector3.zero;
        rbody.AddForce(transform.up * 3.0f, ForceMode2D.Impulse);
        isAttack = true;
    }
    private void CheckAttack()
    {
        isAttack = Physics2D.OverlapCircle(transform.position, zone, whatIsPlayer);
        
    }

    private void Shoot()
    {
        SoundManager.PlaySound("Throw");
        Bullet newBullet = Instantiate(bullet, transform.position, bullet.transform.rotation);
        newBullet.Parent = gameObject;
        // The throw aims at target's position at that moment; the bullet flies there and back
        // unless a hit or its lifetime ends it first.
        newBullet.Direction = target.position;
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        if (bullet && bullet.Parent && bullet.Parent != gameObject && bullet.Parent.tag == "Player")
        {
            ReceiveDamage();
        }
    }
}
