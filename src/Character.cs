/*
 * Player controller. Each Update probes for ground and ladder at groundCheck, reloads the "Game"
 * scene at zero lives, then handles shooting, running, jumping and ladder climbing from input.
 * Animation runs through the "State2" animator integer, and a later assignment in the same frame
 * overrides an earlier one. Lives changes go through a property that refreshes the LivesBar found
 * in Awake. Shots spawn the "Bullet" resource with this object as Parent, so hits can tell who
 * fired.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Character : Unit
{
    private Rigidbody2D rigidbody;
    private Animator animator;
    private SpriteRenderer sprite;

    private Bullet bullet;

    private LivesBar livesBar;

    private bool isGrounded = false;
    private bool isLadder;
    private int framesSinceShot;

    [SerializeField]
    private int lives = 5;

    [SerializeField]
    private float speed = 3.0f;
    [SerializeField]
    private int reShoot = 100;
    [SerializeField] 
    private float jumpForce = 15.0f;
    [SerializeField]
    public Transform groundCheck;
    [SerializeField]
    public LayerMask whatIsGround;
    [SerializeField]
    public LayerMask whatIsLadder;

    public int Lives
    {
        get { return lives; }
        // The bar is refreshed even when the value is rejected; values above 5 are ignored, so a
        // Heart picked up at full health changes nothing.
        set
        {
            if (value <= 5)
                lives = value;
            livesBar.Refresh();
        }
    }

    private CharState2 State2
    {
        get { return (CharState2) animator.GetInteger("State2"); }
        set {animator.SetInteger("State2", (int) value); }
    }

    private void Start()
    {
      
    }
    private void Awake()
    {
        livesBar = FindObjectOfType<LivesBar>();
        rigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponentInChildren<SpriteRenderer>();
        bullet = Resources.Load<Bullet>("Bullet");
    }

    private void Update()
    {
        CheckGround();
        CheckLadder();

        // Zero lives or fewer reloads the Game scene, restarting the level.
        if (Lives <= 0)
        {
            SceneManager.LoadScene("Game");
        }

        if (isGrounded)
        {
            State2 = CharState2.Idle;
        }
        // The shot counter stays bounded: on reaching 200 it drops to 198, then cycles 198, 199,
        // 200. That stays at or above the default reShoot of 100, so firing stays ready.
        if (framesSinceShot < 200)
        {
            framesSinceShot++;
        }
        else
        {
            framesSinceShot = 198;
        }
        // Firing needs reShoot frames since the last shot and is blocked while on a ladder.
        if (Input.GetButtonDown("Fire1") && framesSinceShot >= reShoot && !isLadder)
        {
            Shoot();
            framesSinceShot = 0;
        }
        if (Input.GetButton("Horizontal"))
            Run();
        // Velocity is zeroed so the jump impulse starts from rest.
        if (isGrounded && Input.GetButton("Fire2"))
        {
            rigidbody.velocity = Vector3.zero;
            Jump();
        }
        // On a ladder, gravity and velocity are cleared every frame so the character hangs in
        // place, and Up moves it by position. Leaving the ladder restores a gravity scale of 3 and
        // non-kinematic physics.
        if (isLadder)
        {
            State2 = CharState2.Climb_Idle;
            rigidbody.gravityScale = 0.0f;
            rigidbody.velocity = Vector3.zero;

            if ((Input.GetButton("Vertical")))
            {
                State2 = CharState2.Climb;
                Up();
            }
            
        }
        else
        {
            rigidbody.gravityScale = 3.0f;
            rigidbody.isKinematic = false;
        }
    }

    private void Run()
    {
        Vector3 direction = transform.right * Input.GetAxis("Horizontal");
        // MoveTowards caps the step at speed·deltaTime; with the axis at 1 and speed 3 at 60 fps,
        // that is about 0.05 units per frame.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + direction, speed * Time.deltaTime);
        if (isGrounded)
        {
            State2 = CharState2.Run;
        }
        sprite.flipX = direction.x < 0.0f;
    }
    private void Up()
    {
        // Up is only called while isLadder is true, so this makes the body kinematic during
        // climbing.
        rigidbody.isKinematic = isLadder;
        Vector3 direction = transform.up * Input.GetAxis("Vertical");

        transform.position = Vector3.MoveTowards(transform.position, transform.position + direction, speed * Time.deltaTime);

    }

    private void Jump()
    {
        rigidbody.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
    }

    private void Shoot()
    {
        State2 = CharState2.Shoot;
        SoundManager.PlaySound("Fire");

        Vector3 position = transform.position;

        Bullet newBullet = Instantiate(bullet, position, bullet.transform.rotation);

        // The bullet aims 100 units to the facing side, with flipX choosing the sign; from x = 2
        // facing left it aims at x = -98. Its 1 second lifetime normally ends the flight first.
        position.x += 100.0f * (!sprite.flipX ? 1.0f : - 1.0f);
        newBullet.Direction = position;

        newBullet.Parent = gameObject;
    }

    public override void ReceiveDamage()
    {
        Lives--;
        SoundManager.PlaySound("Char");
        rigidbody.velocity = Vector3.zero;
        rigidbody.AddForce(transform.up * 6.0f, ForceMode2D.Impulse);
        Debug.Log(lives);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        // Only bullets whose Parent is tagged "Enemy" hurt the player; the Parent check also skips
        // its own shots.
        if (bullet && bullet.Parent && bullet.Parent != gameObject && bullet.Parent.tag == "Enemy")
        {
            ReceiveDamage();
        }
    }

    private void CheckGround()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.1f, whatIsGround);
        if (!isGrounded)
        {
            State2 = CharState2.Jump;
        }

        
    }

    private void CheckLadder()
    {
        // Uses the same 0.1 circle at groundCheck as CheckGround, but tests the ladder layer.
        isLadder = Physics2D.OverlapCircle(groundCheck.position, 0.1f, whatIsLadder);
    }
}
