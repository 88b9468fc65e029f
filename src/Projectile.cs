/*
 * Launches a rigidbody at a set velocity; on its first collision it spawns a timed explosion,
 * destroys itself, and lets its first child linger briefly.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float DestroyExplosion = 4;
    public float DestroyChildren  = 2;
    public GameObject ExplosionPrefab;

    public Vector2 Velocity;
    private Rigidbody rb;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        // The Vector2 converts to a Vector3 with z set to zero, so the launch stays in the XY
        // plane.
        rb.velocity = Velocity;
    }

    private void OnCollisionEnter(Collision col)
    {
        var explosion = Instantiate(ExplosionPrefab, transform.position, ExplosionPrefab.transform.rotation);
        Destroy(explosion, DestroyExplosion);

        var child = transform.GetChild(0);
        // Detaching first keeps the child alive past this object's destruction, until its own
        // delayed destroy.
        transform.DetachChildren();
        Destroy(child.gameObject, DestroyChildren);
        Destroy(gameObject);
    }
}
