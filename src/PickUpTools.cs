/*
 * On contact with an object tagged Player, a weapon pickup equips WeaponNo through
 * PlayerWeaponManager; any pickup plays the pickup sound and removes its minimap item and itself.
 */
using UnityEngine;

public class PickUpTools : MonoBehaviour {

	public GameObject NextTarget;

	public bool isTool;
	public bool isWeapon;

	public int WeaponNo;
	
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.CompareTag ("Player"))
		{
			if (isTool) {

			}
			else if (isWeapon) {
		    other.GetComponent<PlayerWeaponManager> ().assignWeapon (WeaponNo);
			}

			if (null != SoundManager_Script._instance)
			{
				SoundManager_Script._instance.PickUpSound();
			}

			gameObject.GetComponent <bl_MiniMapItem>().DestroyItem(true);
			Destroy (gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
