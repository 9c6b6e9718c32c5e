/*
 * Sets up one level when it is activated: copies its throwable counts into GameConstants, points
 * the minimap at the player, sets the player's max health, moves the player to the Player spawn
 * transform and optionally hands it a weapon. EnemyKilled counts kills and forwards them to the
 * gameplay handler.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour {

	public bl_MiniMap mapTarget;
	public Transform Player;
	public int TotalTargets;
	public int RemainingTargets;
	public GameObject  policePerson;
	public GameObject personControls;
	public float HealthPower;
	public int WeaponNumber;
	public bool hasWeapon;
	public bool hasCutScene;
	public bool hasDeathScene;
	public bool hasDestination;
	public bool isArena;
	public GameObject Destination;
	public int noOfStars,noOfKnives,noOfArrows,noOfSpears;
	private void Awake()
	{
			GameConstants.noOfStars=noOfStars;
			GameConstants.noOfKnives=noOfKnives;
			GameConstants.noOfArrows=noOfArrows;
			GameConstants.noOfSpears=noOfSpears;
		
		mapTarget.m_Target=policePerson;
		policePerson.SetActive(true);
		personControls.SetActive(true);
		policePerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth=HealthPower;
		RemainingTargets=TotalTargets;
		policePerson.transform.position=Player.position;
		policePerson.transform.rotation=Player.rotation;
		// Reports 0 kills at start; with TotalTargets at 0, this already counts as all targets
		// down.
		Gameplay_Script_Handler.gsh.UpdateTargets(TotalTargets-RemainingTargets,TotalTargets);
		if (hasWeapon)
		{
			policePerson.GetComponent<PlayerWeaponManager>().assignWeapon(WeaponNumber);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void enableDestination()
	{
		Destination.SetActive(true);
	}

	public void EnemyKilled()
	{
		// With TotalTargets at 5, two kills leave RemainingTargets at 3, and the handler receives
		// 2 of 5.
		RemainingTargets--;
		Gameplay_Script_Handler.gsh.UpdateTargets(TotalTargets-RemainingTargets,TotalTargets);
	}
}
