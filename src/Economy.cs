using UnityEngine;

// Player currencies, lives, XP and the daily delivery, stored through StorageUtil.
public class Economy : MonoBehaviour {

	public static int lifeRegenMinutes = 20;
	public static int xpPerLevel = 1000;
	public static int deliveryHours = 24;

	public Sprite spriteCash;
	public Color colorCash;
	public Sprite spriteDiamonds;
	public Color colorDiamonds;

	public static int GetCash() {
		throw new System.NotImplementedException();
	}

	public static void AddCash(int amount) {
		throw new System.NotImplementedException();
	}

	public static void SpendCash(int amount) {
		throw new System.NotImplementedException();
	}

	public static int GetDiamonds() {
		throw new System.NotImplementedException();
	}

	public static void AddDiamonds(int amount) {
		throw new System.NotImplementedException();
	}

	public static void SpendDiamonds(int amount) {
		throw new System.NotImplementedException();
	}

	public static int GetLives() {
		throw new System.NotImplementedException();
	}

	public static void AddLives(int amount) {
		throw new System.NotImplementedException();
	}

	public static int GetMaxLives() {
		throw new System.NotImplementedException();
	}

	public static bool HasMaxLives() {
		throw new System.NotImplementedException();
	}

	public static string GetLiveRegenRamainingString() {
		throw new System.NotImplementedException();
	}

	public static void AddXp(int amount) {
		throw new System.NotImplementedException();
	}

	public static int GetXpLevel() {
		throw new System.NotImplementedException();
	}

	public static float GetXpPercentage() {
		throw new System.NotImplementedException();
	}

	public static bool HasDeliveryReady() {
		throw new System.NotImplementedException();
	}

	public static void ClaimDelivery() {
		throw new System.NotImplementedException();
	}

	public static string GetDeliveryRamainingString() {
		throw new System.NotImplementedException();
	}
}
