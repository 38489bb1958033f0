/*
 * An enemy that patrols back and forth, turning at ledges and walls, and switches to chasing
 * target when the player enters its zone or after it takes a hit. It bites a touching unit every
 * `rate` frames while the player overlaps it. Check runs first in each Update and refreshes the
 * probe flags that Move and onAttack read, so it must come before them. Trigger contacts set
 * isFriend and the bite target. Lives starts at 5, and at 0 the enemy dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class Caretaker : Monster
{
    private Animator animator;
    private Rigidbody2D rbody;

    private Unit biteTarget = null;

    private bool isLeftObjects;
    private bool isRightObjects;
    private bool isAttack;
    private bool trueAttack;
    private bool isFall;
    private bool isFriend;

    [SerializeField]
    private int lives = 5;

    [SerializeField]
    private int rate = 10;

    [SerializeField]
    public LayerMask whatIsGround;
    [SerializeField]
    public LayerMask whatIsPlayer;
    [SerializeField]
    public Transform fallCheckRight;
    [SerializeField]
    public Transform wallCheckRight;
    [SerializeField]
    public Transform fallCheckLeft;
    [SerializeField]
    public Transform wallCheckLeft;
    [SerializeField]
    public Transform target;

    [SerializeField]
    private float speed = 2.0f;
    [SerializeField]
    private float zone = 2.0f;

    private Vector3 direction;

    private SpriteRenderer sprite;

    /// <summary>
    /// Starting at 100 means contact bites at once: the first frame makes it 101, and 101 ≥ the
    /// default rate of 10.
    /// </summary>
    private int framesSinceBite = 100;

 
    /// <summary>
    /// Values above 5 are ignored, so this property cannot raise the count past 5.
    /// </summary>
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
    
    /// <summary>
    /// Reads and writes the Animator's "State" integer as a CharState.
    /// </summary>
    private CharState State
    {
        get { return (CharState) animator.GetInteger("State"); }
        set { animator.SetInteger("State", (int) value); }
    }

    protected override void Awake()
    {
        animator = GetComponent<Animator>();
        sprite = GetComponentInChildren<SpriteRenderer>();
        rbody = GetComponent<Rigidbody2D>();
    }

    protected override void Start()
    {
        // direction starts as the local right axis, and Move flips its sign to turn around.
        direction = transform.right;
    }

    // Update is called once per frame
    protected override void Update()
    {
        Check();
        // When both fall probes miss ground, the enemy neither walks nor chases this frame, though
        // the bite timer below still runs.
        if(isFall)
        {
        
        }
        else if (!isAttack)
        {
            Move();
        }
        else if (!isFall)
        {
            onAttack();
        }
         
        // The timer only advances while the player overlaps the 0.56 radius and time is not
        // stopped, so pausing freezes the countdown.
        if (trueAttack && Time.timeScale != 0)
        {
            framesSinceBite++;
            if (framesSinceBite >= rate)
            {
                framesSinceBite = 0;
                // biteTarget is the last Unit that touched this trigger, kept fixed once it is a
                // Character.
                biteTarget.ReceiveDamage();
            }
        }
    }

    private void Move()
    {
        State = CharState.Move;
        // A missing floor or a wall on one side pushes the body away with an impulse and reverses
        // direction. On a spot open at both ends, the two impulses cancel and direction still
        // flips every frame.
        if (isRightObjects)
        {
            rbody.AddForce(transform.right * -1, ForceMode2D.Impulse);
        }
        if (isLeftObjects)
        {
            rbody.AddForce(transform.right * 1, ForceMode2D.Impulse);
        }
        if (isRightObjects || isLeftObjects)
        {
            direction *= -1.0f;
        }

        // isFriend is set when a Monster touches the trigger; here it turns the enemy around once
        // and is cleared.
        if (isFriend)
        {
            direction *= -1.0f;
            isFriend = false;
            transform.position = Vector3.MoveTowards(transform.position, transform.position + direction,
                speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, transform.position + direction,
                speed * Time.deltaTime);
        }
        
        // The sprite is flipped while heading toward +x.
        sprite.flipX = direction.x > 0.0f;
    }

    public override void ReceiveDamage()
    {
        // A hit at full health drops Lives to 4, after which Check stops recomputing isAttack, so
        // the true set here keeps the enemy chasing.
        Lives--;
        SoundManager.PlaySound("Enemy");
        rbody.velocity = Vector3.zero;
        rbody.AddForce(transform.up * 3.0f, ForceMode2D.Impulse);
        isAttack = true;
    }

    private void Check()
    {
        if (Lives == 0)
            Die();
        trueAttack = Physics2D.OverlapCircle(transform.position, 0.56f, whatIsPlayer);

        // A side counts as blocked when its fall probe finds no ground or its wall probe finds
        // ground; each probe is a circle of radius 0.1.
        isRightObjects = !Physics2D.OverlapCircle(fallCheckRight.position, 0.1f, whatIsGround)
                        || Physics2D.OverlapCircle(wallCheckRight.position, 0.1f, whatIsGround);
        isLeftObjects = !Physics2D.OverlapCircle(fallCheckLeft.position, 0.1f, whatIsGround)
                        || Physics2D.OverlapCircle(wallCheckLeft.position, 0.1f, whatIsGround);

        isFall = !Physics2D.OverlapCircle(fallCheckLeft.position, 0.1f, whatIsGround)
                 && !Physics2D.OverlapCircle(fallCheckRight.position, 0.1f, whatIsGround);

        // Only at full health does the zone radius decide the chase; after damage, isAttack stays
        // as ReceiveDamage left it.
        if (Lives == 5)
            isAttack = Physics2D.OverlapCircle(transform.position, zone, whatIsPlayer);
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        if (bullet && bullet.Parent && bullet.Parent != gameObject && bullet.Parent.tag == "Player")
        {
            ReceiveDamage();
        }

        // The first Character that touches the trigger is kept as the bite target; until then any
        // Unit, or null when the collider has none, replaces it.
        if (!(biteTarget is Character))
        {
            biteTarget = collider.GetComponent<Unit>();
        }

        Unit monster = collider.GetComponent<Unit>();
        if (monster && monster is Monster)
        {
            isFriend = true;
        }
        else
        {
            isFriend = false;
        }
    }

    private void onAttack()
    {
        State = CharState.Attack;
        // Chases straight toward target unless an edge or wall is detected, in which case it falls
        // back to Move's patrol and reversal.
        if (!isRightObjects && !isLeftObjects)
        {
        transform.position =
            Vector3.MoveTowards(transform.position, target.position, speed*Time.deltaTime);
        }
        else
        {
            Move();
        }
        
        // Faces the target rather than the direction of travel.
        sprite.flipX = target.position.x > transform.position.x;
    }
}
