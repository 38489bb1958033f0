/*
 * Eases the camera toward its target every frame at a fixed z, using the scene's Character when no
 * target is assigned.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float speed = 2.0f;

    private void Awake()
    {
        if (!target)
            target = FindObjectOfType<Character>().transform;
    }

    private void Update()
    {
        Vector3 position = target.position;
        position.z = -10.0f;

        transform.position = Vector3.Lerp(transform.position, position, speed * Time.deltaTime);
    }
}
