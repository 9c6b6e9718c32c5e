/*
 * Equips player weapons by number and keeps the switch-button icon and the ammo counters shown by
 * Gameplay_Script_Handler in step with the choice. Number 0 means unarmed, with the punch icon and
 * no right weapon. Numbers from 1 up select allWeapons[n-1] as the melee manager's right weapon.
 * Numbers 2 to 5 show their ammo count from GameConstants, and when that count is zero or less
 * they call switchWeapon, which moves to the next number and calls assignWeapon again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerWeaponManager : MonoBehaviour {
	public Sprite SwordSprite, PunchSprite, StarSprite, KnifeSprite, ArrowSprite,spearSprite;
	public int currentWeapon;
	public GameObject Bow;
	public GameObject[] allWeapons;
	public Image SwitchBtn;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Every call first hides all weapons, clears the left weapon and hides the bow, so only the
	/// new choice stays active. weaponNo must be between 0 and allWeapons.Length.
	/// </summary>
	public void assignWeapon(int weaponNo){
		SwitchBtn.sprite = SwordSprite;
		currentWeapon = weaponNo;
		foreach(GameObject Weapon in allWeapons)
		{
			Weapon.SetActive(false);
		}
		GetComponent <vMeleeManager>().leftWeapon = null;
		Bow.SetActive(false);
		if (weaponNo != 0) {
			GetComponent <vMeleeManager>().rightWeapon = allWeapons[weaponNo-1].GetComponent<vMeleeWeapon>();
			allWeapons[weaponNo-1].SetActive(true);
			switch(weaponNo)
			{
			case 1: //Sword
				SwitchBtn.sprite = SwordSprite;
				Gameplay_Script_Handler.gsh.StarsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.KnivesText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.ArrowsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.spearText.transform.parent.gameObject.SetActive(false);

				break;
			case 2: //Star
				SwitchBtn.sprite = StarSprite;
				Gameplay_Script_Handler.gsh.StarsText.text = string.Empty + GameConstants.noOfStars;
				Gameplay_Script_Handler.gsh.StarsText.transform.parent.gameObject.SetActive(true);
				Gameplay_Script_Handler.gsh.KnivesText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.ArrowsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.spearText.transform.parent.gameObject.SetActive(false);
				if(GameConstants.noOfStars<=0)
				{
					switchWeapon();
				}
				break;
			case 3: //Knife
				SwitchBtn.sprite = KnifeSprite;
				Gameplay_Script_Handler.gsh.KnivesText.text = string.Empty + GameConstants.noOfKnives;
				Gameplay_Script_Handler.gsh.StarsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.KnivesText.transform.parent.gameObject.SetActive(true);
				Gameplay_Script_Handler.gsh.ArrowsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.spearText.transform.parent.gameObject.SetActive(false);
				if(GameConstants.noOfKnives<=0)
				{
					switchWeapon();
				}
				break;
			case 4: //Arrow
				SwitchBtn.sprite = ArrowSprite;
				Gameplay_Script_Handler.gsh.ArrowsText.text = string.Empty + GameConstants.noOfArrows;
				// Arrows are the only case that fills the left-hand slot, using the bow as a
				// second weapon.
				GetComponent <vMeleeManager>().leftWeapon = Bow.GetComponent<vMeleeWeapon>();
				Bow.SetActive(true);
				Gameplay_Script_Handler.gsh.StarsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.KnivesText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.spearText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.ArrowsText.transform.parent.gameObject.SetActive(true);
				if(GameConstants.noOfArrows<=0)
				{
					switchWeapon();
				}
				break;

			case 5: //Spear
				SwitchBtn.sprite = spearSprite;
				Gameplay_Script_Handler.gsh.spearText.text = string.Empty + GameConstants.noOfSpears;
				Gameplay_Script_Handler.gsh.StarsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.KnivesText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.ArrowsText.transform.parent.gameObject.SetActive(false);
				Gameplay_Script_Handler.gsh.spearText.transform.parent.gameObject.SetActive(true);
				if(GameConstants.noOfSpears<=0)
				{
					switchWeapon();
				}
				break;
			}
		} else {
			Gameplay_Script_Handler.gsh.StarsText.transform.parent.gameObject.SetActive(false);
			Gameplay_Script_Handler.gsh.KnivesText.transform.parent.gameObject.SetActive(false);
			Gameplay_Script_Handler.gsh.ArrowsText.transform.parent.gameObject.SetActive(false);
			Gameplay_Script_Handler.gsh.spearText.transform.parent.gameObject.SetActive(false);
			GetComponent <vMeleeManager>().rightWeapon = null;
			SwitchBtn.sprite = PunchSprite;
		}
	}
	public void switchWeapon()
	{

		currentWeapon++;
		// The count wraps over allWeapons.Length+1 values, and 0 is skipped, so switching never
		// returns to unarmed. Example with 5 weapons: 5 becomes 6 % 6 = 0, then 1. If stars,
		// knives, arrows and spears all have zero ammo, choosing 2 passes through 3, 4 and 5 and
		// stops at 1, the sword.
		currentWeapon %= allWeapons.Length+1;
		if(currentWeapon==0)
			currentWeapon++;
		assignWeapon (currentWeapon);
	}
}
