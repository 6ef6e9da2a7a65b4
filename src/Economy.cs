/*
 * Static accessors over stored integers and timestamps; regenerated lives and deliveries are
 * worked out when read, not by a timer. GetLives writes regenerated lives back to storage, so
 * every query that calls it may also change stored values. Time strings are clamped at zero.
 */
using System;
using UnityEngine;

// Player currencies, lives, XP and the daily delivery, stored through StorageUtil.
public class Economy : MonoBehaviour {

	public static int maxLives = 5;
	public static int lifeRegenMinutes = 20;
	public static int xpPerLevel = 1000;
	public static int deliveryHours = 24;

	public Sprite spriteCash;
	public Color colorCash;
	public Sprite spriteDiamonds;
	public Color colorDiamonds;

	// Times are stored as UTC unix seconds: eco.lives-time when the next life started regenerating,
	// eco.delivery-time when the next delivery arrives (none stored: ready).
	static long Now() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	static long GetTime(string key, long defValue) {
		string s = StorageUtil.GetValue(key);
		// An empty stored string means unset and gives defValue; anything else is parsed as a
		// number.
		return s == string.Empty ? defValue : long.Parse(s);
	}

	static void SetTime(string key, long time) {
		StorageUtil.SetValue(key, time.ToString());
	}

	static string FormatSeconds(long seconds, bool hours) {
		// Negative remaining time shows as zero. Example: 3725 seconds shows as 01:02:05 with
		// hours and as 62:05 without.
		seconds = Math.Max(0, seconds);
		if (hours) {
			return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	public static int GetCash() {
		return StorageUtil.GetValueInt("eco.cash");
	}

	public static void AddCash(int amount) {
		StorageUtil.SetValueInt("eco.cash", GetCash() + amount);
	}

	/// <summary>
	/// Spending adds the negative amount.
	/// </summary>
	public static void SpendCash(int amount) {
		AddCash(-amount);
	}

	public static int GetDiamonds() {
		return StorageUtil.GetValueInt("eco.diamonds");
	}

	public static void AddDiamonds(int amount) {
		StorageUtil.SetValueInt("eco.diamonds", GetDiamonds() + amount);
	}

	public static void SpendDiamonds(int amount) {
		AddDiamonds(-amount);
	}

	// Below max, one life comes back every lifeRegenMinutes since eco.lives-time.
	public static int GetLives() {
		int lives = StorageUtil.GetValueInt("eco.lives", maxLives);
		if (lives < maxLives) {
			long period = lifeRegenMinutes * 60L;
			// With no stored start, the start is now, so nothing is gained on this read.
			long start = GetTime("eco.lives-time", Now());
			// Example: 3 lives, a 20-minute period and 50 minutes since the start give 2 lives
			// gained and 5 in total, and the start moves forward by 40 minutes, keeping the 10
			// spare minutes toward the next life.
			long gained = (Now() - start) / period;
			if (gained > 0) {
				lives = (int)Math.Min(maxLives, lives + gained);
				StorageUtil.SetValueInt("eco.lives", lives);
				SetTime("eco.lives-time", start + gained * period);
			}
		}
		return lives;
	}

	public static void AddLives(int amount) {
		int lives = GetLives();
		// Going down from full starts the regeneration clock now; below full, the running clock is
		// kept.
		if (lives >= maxLives) {
			SetTime("eco.lives-time", Now());
		}
		StorageUtil.SetValueInt("eco.lives", lives + amount);
	}

	public static int GetMaxLives() {
		return maxLives;
	}

	public static bool HasMaxLives() {
		return GetLives() >= maxLives;
	}

	public static string GetLiveRegenRamainingString() {
		if (HasMaxLives()) {
			return FormatSeconds(0, false);
		}
		// Time left is the start plus one period minus now. Example: a start 5 minutes ago shows
		// 15:00.
		return FormatSeconds(GetTime("eco.lives-time", Now()) + lifeRegenMinutes * 60L - Now(), false);
	}

	public static void AddXp(int amount) {
		StorageUtil.SetValueInt("eco.xp", StorageUtil.GetValueInt("eco.xp") + amount);
	}

	public static int GetXp() {
		return StorageUtil.GetValueInt("eco.xp");
	}

	public static int GetXpLevel() {
		// Example: 2500 XP is level 3, with 0.5 from GetXpPercentage.
		return 1 + GetXp() / xpPerLevel;
	}

	public static float GetXpPercentage() {
		return (GetXp() % xpPerLevel) / (float)xpPerLevel;
	}

	public static bool HasDeliveryReady() {
		// With no stored time, the default of 0 is in the past, so the first delivery is ready at
		// once.
		return Now() >= GetTime("eco.delivery-time", 0);
	}

	public static void ClaimDelivery() {
		// The next delivery is counted from the claim, not from when the last one became ready.
		SetTime("eco.delivery-time", Now() + deliveryHours * 3600L);
	}

	public static string GetDeliveryRamainingString() {
		return FormatSeconds(GetTime("eco.delivery-time", 0) - Now(), true);
	}
}
