/*
 * Moves a thrown star, knife, arrow or spear and deals its damage. At Start it collects the
 * objects tagged "Enemy". Stars and knives then steer at the nearest one in range, while arrows,
 * spears and throws with no enemy near fly straight along their spawn direction. On touching an
 * enemy it applies damage by weapon type and destroys itself; weapons and the player are passed
 * through, and anything else destroys it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Invector.CharacterController;
using Invector;
using Invector.EventSystems;

public class HomingMissile_Launcher : MonoBehaviour
{
	public GameObject closestTarget;
	public GameObject rocketLauncher;
	public GameObject explosion;
	public GameObject noTarget;
	public GameObject target;
	/// <summary>
	/// Snapshot taken at Start; enemies that appear later are never targeted by this projectile.
	/// </summary>
	public GameObject[] enemiesInScene;
	public float velocity;
	public bool enemyFound = false;
	public bool followTarget = false;
	private GameObject nearestEnemy;
	public bool isKnife;
	public bool isStar;
	public bool isArrow;
    public bool isSpear;

	void Start()
	{
		followTarget = false;
		// With velocity at 0, the speed floor in Update applies: 1 × 30, or 30 units per second.
		velocity = 0f;
		enemiesInScene = GameObject.FindGameObjectsWithTag("Enemy");
	    fire();
	}

	void Update()
	{
		if (target != null)
		{
			if (followTarget)
			{
				// LookAt runs every frame, so the projectile turns instantly toward a moving
				// target, aiming one unit above its position.
				transform.LookAt(new Vector3(closestTarget.transform.position.x, closestTarget.transform.position.y + 1f, closestTarget.transform.position.z));
			}
			// Moves 1 to 8 units per 1/30 s, the phones' default frame time, in scaled time; with
			// velocity at 0 the clamp gives 1 unit.
			transform.position += Mathf.Clamp(velocity + 0.4f, 1f, 8f) * 30f * Time.deltaTime * transform.forward;
		}
		else if (target == null)
		{
			transform.position += Mathf.Clamp(velocity + 0.4f, 1f, 8f) * 30f * Time.deltaTime * transform.forward;
		}

	}

	private void fire()
	{
		if (enemiesInScene.Length >0 && enemiesInScene[0] != null)
		{
			closestTarget = findClosestTarget();
			enemyFound = true;
			target = closestTarget;
			followTarget = true;
		}
		// Arrows and spears drop the target picked above, so Update takes its straight-flight
		// branch.
		if (isArrow ||isSpear )
		{
			target = null;
		}
	}

	/// <summary>
	/// Only enemies within a squared distance of 700, about 26.5 units, of the throw point count.
	/// When none are that close, nearestEnemy keeps its last value, which is null on a fresh projectile.
	/// </summary>
	private GameObject findClosestTarget()
	{


		float closestDistanceSqr = 700f;
		for (int i = 0; i < enemiesInScene.Length; i++)
		{
			// Distance is measured from the handler's instantiatingPos rather than this
			// projectile, which matches only because this runs at spawn.
			Vector3 directionToTarget = enemiesInScene[i].transform.position - Gameplay_Script_Handler.gsh.instantiatingPos.position;
			float dSqrToTarget = directionToTarget.sqrMagnitude;
			if (dSqrToTarget < closestDistanceSqr)
			{
				nearestEnemy = enemiesInScene[i];
				closestDistanceSqr = dSqrToTarget;
			}
		}
		return nearestEnemy;
	}

	void OnTriggerEnter(Collider col)
	{
		followTarget = false;
		Debug.Log("ColliderName: " + col.gameObject.name);
		Debug.Log("Collidertag: " + col.gameObject.tag);
		if (col.gameObject.CompareTag("Enemy"))
		{
            ApplyDamage(col.gameObject);
            Destroy(gameObject);
        }
		else if (col.gameObject.CompareTag("Weapon") || col.gameObject.CompareTag("Player"))
		{

		}
		else
		{
			Destroy(gameObject);
		}
	}


	void ApplyDamage(GameObject enemy)
	{
		
		// Flags are checked in this order, so a projectile with several set uses only the first:
		// star 20, knife 150, arrow 40, spear 150 damage.
		if (isStar)
		{
			Damage damage = new Damage(20);
			damage.activeRagdoll = true;
			damage.recoil_id = 2;
			damage.reaction_id = 1;
			vDamageHelper.ApplyDamage(enemy, damage);
			Debug.Log ("StarDamagedCalled");
		}
		else if (isKnife)
		{
			Damage damage = new Damage(150);
			damage.activeRagdoll = true;
			damage.recoil_id = 2;
			damage.reaction_id = 1;
			vDamageHelper.ApplyDamage(enemy, damage);
			Debug.Log ("KnifeDamagedCalled");
		}
		else if (isArrow)
		{
			Damage damage = new Damage(40);
			damage.activeRagdoll = true;
			damage.recoil_id = 2;
			damage.reaction_id = 1;
			vDamageHelper.ApplyDamage(enemy, damage);
			Debug.Log ("ArrowDamagedCalled");

		}
        else if (isSpear)
        {
            Damage damage = new Damage(150);
            damage.activeRagdoll = true;
            damage.recoil_id = 2;
            damage.reaction_id = 1;
            vDamageHelper.ApplyDamage(enemy, damage);
            Debug.Log("SpearDamagedCalled");
        }
        // Killed enemies lose the "Enemy" tag, so later throws no longer collect or target them
        // and hits no longer damage them; every tagged enemy must carry a v_AIController.
        if (enemy.GetComponent<v_AIController>().currentHealth<=0)
        {
            enemy.tag = "Untagged";

		}

	}
    public void DestroyGameobject()
    {
        Destroy(gameObject);
    }
}
