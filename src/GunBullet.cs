/*
 * Moves a projectile forward every physics step and ends it when its lifetime runs out, on its
 * first collision, or on touching a character. Ending it turns off its collider, makes its
 * rigidbody kinematic, and applies damage according to _BulletKind, using refGun's target tag and
 * damage values. It then spawns HitEffect for half a second and destroys the bullet. The hitDone
 * flag stops FixedUpdate and OnCollisionEnter once the bullet has ended.
 */
using UnityEngine;

public class GunBullet : WeaponKitBase
{
    public float	LifeTime        = 0f;
	private float	_Time;
	public Transform HitEffect	    = null;
    public float    Speed;
    [HideInInspector]
	public GunWeapon refGun;
    public BulletKind _BulletKind	= BulletKind.Normal;
	private bool	hitDone;
    private Rigidbody _rb;

    public float RigidBodyHitForce  = 100f;
    public float RigidBodyHitRadious = 100f;
    void Start()
    {
        _rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (hitDone)
            return;

        // Subtracting the negated forward vector moves the bullet along forward; for example,
        // Speed 20 with a fixedDeltaTime of 0.02 gives 0.4 units per step.
        Vector3 targetPosition = transform.position - -transform.forward * Speed * Time.fixedDeltaTime;
        _rb.MovePosition(targetPosition);

        _Time += Time.fixedDeltaTime;
        // With the default LifeTime of 0, the bullet ends on its first physics step, because _Time
        // is already above 0 after the first addition.
        if (_Time > LifeTime)
        {
            hitDone = true;
            DisablePhysics();
            if (_BulletKind == BulletKind.Explosive)
            {
                HitExplosion(refGun.TargetTag, RigidBodyHitForce, RigidBodyHitRadious, transform.position, refGun.damageFar, refGun.damageNear);
            }
            Transform effect = Instantiate(HitEffect, transform.position, transform.rotation);
            Destroy(effect.gameObject, 0.5f);
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision Col)
    {
        if (hitDone)
            return;
        DisablePhysics();
		if (_BulletKind == BulletKind.Explosive)
		{
			HitExplosion(refGun.TargetTag, RigidBodyHitForce, RigidBodyHitRadious, transform.position, refGun.damageFar, refGun.damageNear);
		}
        if (_BulletKind == BulletKind.ExplosiveOnlyTarget)
        {
            HitExplosionOnTarget(Col.collider, refGun.TargetTag, RigidBodyHitForce, RigidBodyHitRadious, transform.position, refGun.damageNear);
        }
        if (_BulletKind == BulletKind.Normal)
        {
            // A Normal bullet deals damage only when the object it hit has a rigidbody.
            if (Col.rigidbody)
                HitNoForce(Col.rigidbody, refGun.damageNear, refGun.TargetTag);
        }
        hitDone = true;
        Destroy(gameObject);
		Transform effect = Instantiate (HitEffect, transform.position, transform.rotation);
		Destroy (effect.gameObject, 0.5f);
    }
	/// <summary>
	/// Called when a character is touched.
	/// </summary>
	/// <param name="co">Co.</param>
	void OnCharacterEnter(GameObject co)
	{
		CharacterControl cc = co.GetComponent<CharacterControl>();	// estamos tocando sólo al character controller ?
		// The bullet acts only when the character's complexCollidersEnabled is false; otherwise
		// this call leaves it flying.
		if (!cc.complexCollidersEnabled)
		{
			DisablePhysics();
			if (_BulletKind == BulletKind.Explosive)
			{
				HitExplosion(refGun.TargetTag, RigidBodyHitForce, RigidBodyHitRadious, transform.position, refGun.damageFar, refGun.damageNear);
			}
			if (_BulletKind == BulletKind.ExplosiveOnlyTarget)
			{
                HitExplosionOnTarget(co.GetComponent<Collider>(), refGun.TargetTag, RigidBodyHitForce, RigidBodyHitRadious, transform.position, refGun.damageNear);
            }
			if (_BulletKind == BulletKind.Normal)
			{
				HitNoForce(co.GetComponent<Rigidbody>(), refGun.damageNear, refGun.TargetTag);
			}
			Destroy(gameObject);
			Transform effect = Instantiate (HitEffect, transform.position, transform.rotation);
			Destroy (effect.gameObject, 0.5f);
		}
	}


    void DisablePhysics()
    {
        // _rb is assigned in Start, so this must not run before Start.
        GetComponent<Collider>().enabled = false;

        _rb.isKinematic = true;
    }
}
