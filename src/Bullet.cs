/*
 * Moves a projectile toward the point set through Direction, then back to where it first stood,
 * and destroys it on its return, when its timer runs out, or when it hits a Unit other than its
 * shooter. The spawner sets Parent right after Instantiate, before Start runs, and Parent decides
 * both the bullet's lifetime and which hits count.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject parent;

    private Vector3 direction;
    private Vector3 firstpos;

    private SpriteRenderer sprite;

    [SerializeField]
    private float speed = 7.0f;

    private bool first = true;

    public GameObject Parent
    {
        set { parent = value; }
        get { return parent; }
    }

    public Vector3 Direction
    {
        set { direction = value; }
    }

    private void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
    }

    private void Start()
    {
        // A bullet with a "Player"-tagged Parent lives 1 second; bullets from any other parent
        // live 10.
        if(Parent.tag != "Player")
            Destroy(gameObject, 10.0f);
        else
            Destroy(gameObject, 1.0f);
    }

    private void Update()
    {
        if (!first && gameObject.transform.position == firstpos)
            Destroy(gameObject);
        if (first)
        {
            firstpos = gameObject.transform.position;
            first = false;
        }

        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, direction,
            speed * Time.deltaTime);

        // Once the target is reached, the destination becomes the start point, so the bullet flies
        // back and is destroyed when it arrives.
        if (gameObject.transform.position == direction)
        {
            direction = firstpos;
        }
        
        sprite.flipX = direction.x < gameObject.transform.position.x;
    }

    private void OnTriggerEnter2D(Collider2D collider){
        Unit unit = collider.GetComponent<Unit>();
        // Bullets from non-"Player" parents pass through Monsters.
        if (unit && unit is Monster && (!Parent || Parent.tag != "Player"))
        {
            //do nothing
        }
        else if (unit && unit.gameObject != parent)
        {
            Destroy(gameObject);
        } 
    }
}
