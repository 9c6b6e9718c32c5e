// Stand-in for the Invector third-person controller package: player health, melee slots, and enemy
// health that takes damage and raises its death event.
using UnityEngine;
using Invector;
using Invector.CharacterController;

namespace Invector
{
	public class Damage
	{
		public int value;
		public bool activeRagdoll;
		public int recoil_id, reaction_id;

		public Damage(int value)
		{
			this.value = value;
		}
	}
}

namespace Invector.EventSystems
{
	public static class vDamageHelper
	{
		public static void ApplyDamage(GameObject receiver, Damage damage)
		{
			v_AIController enemy = receiver.GetComponent<v_AIController>();
			if (enemy != null)
				enemy.TakeDamage(damage);
		}
	}
}

namespace Invector.CharacterController
{
	public class vThirdPersonController : MonoBehaviour
	{
		public float maxHealth;
	}

	public class v_AIController : MonoBehaviour
	{
		public float currentHealth;
		public event System.Action onDead;

		/// <summary>
		/// The death event is raised once, by the hit that takes the health to 0 or below.
		/// </summary>
		public void TakeDamage(Damage damage)
		{
			if (currentHealth <= 0)
				return;
			currentHealth -= damage.value;
			if (currentHealth <= 0 && onDead != null)
				onDead();
		}
	}
}

public class vMeleeManager : MonoBehaviour
{
	public vMeleeWeapon leftWeapon, rightWeapon;
}

public class vMeleeWeapon : MonoBehaviour
{
}
