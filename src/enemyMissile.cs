/*
 * Steers a missile toward a fixed point and removes it fifteen seconds after it spawns. Awake
 * caches the transform and sets the expiry time, Update destroys the missile once that time has
 * passed, and FixedUpdate turns it a little toward mTarget on each physics step through its
 * rigidbody. A collision applies damage according to the other object's tag and then always
 * explodes the missile, and triggers tagged as a blast, pierce shot or nuke explode it too.
 * Explode notifies the cannon, spawns the explosion prefab and destroys the missile.
 */
using System;
using UnityEngine;

[Serializable]
public class enemyMissile : MonoBehaviour
{
    public float damage = 20f;
    public Transform explosionPrefab;
    public Vector3 mTarget;
    private Transform tForm;
    /// <summary>
    /// Absolute game time, not a duration, so Update only compares it with Time.time.
    /// </summary>
    private float expiry;

    public virtual void Awake()
    {
        tForm = transform;
        expiry = Time.time + 15.0f;
    }

    public virtual void Update()
    {
        if (Time.time > expiry)
        {
            Destroy(gameObject);
        }
    }

    public virtual void FixedUpdate()
    {
        var rotation = Quaternion.LookRotation(mTarget - tForm.position);
        // The turn is capped at 0.55 degrees per axis per step and wraps across 360; for example,
        // a heading of 10 toward 20 becomes 10.55. Roll (z) is kept as it is.
        var x = Mathf.MoveTowardsAngle(tForm.eulerAngles.x, rotation.eulerAngles.x, 0.55f);
        var y = Mathf.MoveTowardsAngle(tForm.eulerAngles.y, rotation.eulerAngles.y, 0.55f);
        tForm.rigidbody.MoveRotation(Quaternion.Euler(x, y, tForm.eulerAngles.z));
    }

    public virtual void SetTarget(Vector3 targ)
    {
        mTarget = targ;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "cannon":
                ((cameraMovement)GameObject.FindWithTag("camerapivot").GetComponent(typeof(cameraMovement))).shake = ((cameraMovement)GameObject.FindWithTag("camerapivot").GetComponent(typeof(cameraMovement))).shake + 3f;

                var cannonComponent = (cannon)collision.gameObject.GetComponent(typeof(cannon));
                // For example, 25 ammo becomes 15, while 8 becomes -2, which the block below
                // clamps to 0 along with clearing the special type.
                cannonComponent.secondaryAmmo = cannonComponent.secondaryAmmo - 10;
                if (cannonComponent.secondaryAmmo <= 0)
                {
                    cannonComponent.secondaryType = 0;
                    cannonComponent.secondaryAmmo = 0;
                    cannonComponent.projSelect = 0;
                }
                // Spread is reset on every cannon hit, whatever ammo is left.
                cannonComponent.spreadSelect = 0;
                cannonComponent.spreadType = 0;

                // The cast truncates the result, so with a life of 100 and a damage of 20 the life
                // becomes 80.
                cannonComponent.life = (int)(cannonComponent.life - damage);
                break;
            case "obstacle":
                ((obstacle)collision.gameObject.GetComponent(typeof(obstacle))).life = (int)(((obstacle)collision.gameObject.GetComponent(typeof(obstacle))).life - damage);
                break;
            case "backwall":
                ((barrier)collision.gameObject.GetComponent(typeof(barrier))).Damage(damage);
                break;
            case "evacTruck":
                ((evacTruck)collision.gameObject.GetComponent(typeof(evacTruck))).life = ((evacTruck)collision.gameObject.GetComponent(typeof(evacTruck))).life - damage;
                break;
            case "evacShip":
                ((evacShip)collision.gameObject.GetComponent(typeof(evacShip))).life = ((evacShip)collision.gameObject.GetComponent(typeof(evacShip))).life - damage;
                break;
        }
        // This runs for any tag, including ones not listed above.
        Explode();
    }

    public virtual void OnTriggerEnter(Collider collision)
    {
        switch (collision.gameObject.tag)
        {
            case "explosive blast":
                Explode();
                break;
            case "pierce shot":
                Explode();
                break;
            case "nuke":
                Explode();
                break;
        }
    }

    public virtual void Explode()
    {
        ((cannon)GameObject.FindWithTag("cannon").GetComponent(typeof(cannon))).HitEnemy();
        Instantiate(explosionPrefab, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
