using UnityEngine;


using UnityEngine.UI;
using UnityEngine.SceneManagement;
#if UNITY_ADS&&UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

public class GameConstants : MonoBehaviour
{
	public static string selectedPref="Selected_level";
    public static string unlockedPref="unlockLevel";
	public static string fxVolume="savedVolume";
	public static string musicVolume="savedMusicVolume";
	public static string unlockSwordPref="unlockedSword";
	public static string coinsPref="XPCoins";
	public static int swordNumber=1,noOfStars=6,noOfKnives=2,noOfArrows=6,noOfSpears=2;
	public static void addCoins()
	{
		PlayerPrefs.SetInt(coinsPref,PlayerPrefs.GetInt(coinsPref,0)+200);
	}
	public static void setCoins(int coins)
	{
		PlayerPrefs.SetInt(coinsPref,coins);	
	}
	public static int getCoins()
	{
		return PlayerPrefs.GetInt(coinsPref,0);
	}
	public static void setSwordUnlocked(int index)
	{
		PlayerPrefs.SetInt(unlockSwordPref+index,1);	
	}
	public static int getSwordUnlocked(int index)
	{
		return PlayerPrefs.GetInt(unlockSwordPref+index,0);
	}
}
