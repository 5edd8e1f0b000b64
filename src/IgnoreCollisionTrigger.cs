/*
 * While a collider on one of the listed layers, matched by layer name, is inside this trigger,
 * collisions between it and every Collider2D on objectWithColliders are ignored. Leaving the
 * trigger restores them.
 */
using UnityEngine;
using System.Collections.Generic;

public class IgnoreCollisionTrigger : MonoBehaviour {

    public GameObject objectWithColliders;

    public List<string> layers = new List<string>();

    private Collider2D[] mColliders;

    void Awake()
    {
        // GetComponents reads only that object itself, not its children.
        mColliders = objectWithColliders.GetComponents<Collider2D>();
    }

    void IgnoreCollider(bool ignore, Collider2D other)
    {
        foreach(var collider in mColliders)
        {
            Physics2D.IgnoreCollision(collider,
                                      other,
                                      ignore);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (layers.Contains(LayerMask.LayerToName(other.gameObject.layer)))
        {
            IgnoreCollider(true, other);
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (layers.Contains(LayerMask.LayerToName(other.gameObject.layer)))
        {
            IgnoreCollider(false, other);
        }
    }

}
