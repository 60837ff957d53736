/*
 * Wraps the PlayerPrefs keys the game uses behind typed getters and setters. Unset keys read as 0
 * or an empty string, so GetRatingWindowShowed, for example, returns 0 until
 * SaveRatingWindowShowed stores 1.
 */
using UnityEngine;


public static class PlayerPrefsData {
    public static string GetPreviousScene() {
        return PlayerPrefs.GetString("previousScene");
    }

    public static void SavePreviousScene(string scene) {
        PlayerPrefs.SetString("previousScene", scene);
    }

    public static int GetRatingWindowShowed() {
        return PlayerPrefs.GetInt("ratingWindow");
    }

    public static void SaveRatingWindowShowed() {
        PlayerPrefs.SetInt("ratingWindow", 1);
    }

    public static int GetBestScore() {
        return PlayerPrefs.GetInt("bestScore");
    }

    public static void SaveBestScore(int score) {
        PlayerPrefs.SetInt("bestScore", score);
    }

    /// <summary>
    /// Values returned by GetBottleData; Power and Rate are stored under the keys bottleForce and
    /// bottleTorque.
    /// </summary>
    public struct GunData {
        public string Name;
        public int Power;
        public int Rate;
        public int Ammo;
        public int id;
    }

    static GunData _savedGunData;

    /// <summary>
    /// Refills the shared static struct from prefs on each call. Because GunData is a struct, the
    /// caller gets a copy, so changing it affects neither storage nor other callers.
    /// </summary>
    public static GunData GetBottleData() {
        _savedGunData.id = PlayerPrefs.GetInt("bottleId");
        _savedGunData.Name = PlayerPrefs.GetString("bottleName");
        _savedGunData.Power = PlayerPrefs.GetInt("bottleForce");
        _savedGunData.Rate = PlayerPrefs.GetInt("bottleTorque");
        _savedGunData.Ammo = PlayerPrefs.GetInt("ammo");
        return _savedGunData;
    }

    public static void SaveBottleData(int id, string name, int power, int rate, int ammo) {
        PlayerPrefs.SetInt("bottleId", id);
        PlayerPrefs.SetString("bottleName", name);
        PlayerPrefs.SetInt("bottleForce", power);
        PlayerPrefs.SetInt("bottleTorque", rate);
        PlayerPrefs.SetInt("ammo", ammo);
    }

    public static string GetTable() {
        return PlayerPrefs.GetString("selectedTable");
    }

    public static void SaveTable(string table) {
        PlayerPrefs.SetString("selectedTable", table);
    }

    public static string GetBackground() {
        return PlayerPrefs.GetString("selectedBackground");
    }

    public static void SaveBackground(string bg) {
        PlayerPrefs.SetString("selectedBackground", bg);
    }

    public static int GetCoins() {
        return PlayerPrefs.GetInt("coins");
    }

    public static void SaveCoins(int coins) {
        PlayerPrefs.SetInt("coins", coins);
    }

    public static string GetLoadItems() {
        return PlayerPrefs.GetString("loadItems");
    }

    public static void SaveLoadItems(string items) {
        PlayerPrefs.SetString("loadItems", items);
    }

    /// <summary>
    /// Zero resets the counter; any other value adds exactly one, not min, e.g. with 3 stored,
    /// SaveThrows(5) stores 4.
    /// </summary>
    public static void SaveThrows(int min = 0) {
        if (min == 0) {
            PlayerPrefs.SetInt("throws", 0);
        } else {
            int throws = PlayerPrefs.GetInt("throws", 0);
            throws += 1;
            PlayerPrefs.SetInt("throws", throws);
        }
    }

    /// <summary>
    /// SceneLoader shows an interstitial once this reaches 30 and then resets it.
    /// </summary>
    public static int GetThrows() {
        return PlayerPrefs.GetInt("throws");
    }
}
