/*
 * Shows and changes the coin balance, which is kept only in PlayerPrefs through PlayerPrefsData.
 * The label is re-read from storage on wake and on every frame, so changes saved by other code
 * appear within a frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class CoinsController : MonoBehaviour {
    [SerializeField] private Text _coinsText;

    private void Awake() {
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    private void Update() {
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public void AddCoins(int coin) {
        int currentCoins = GetCoins();
        currentCoins += coin;
        PlayerPrefsData.SaveCoins(currentCoins);
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public void UseCoins(int coin) {
        int currentCoins = PlayerPrefsData.GetCoins();
        currentCoins -= coin;
        PlayerPrefsData.SaveCoins(currentCoins);

        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public int GetCoins() {
        return PlayerPrefsData.GetCoins();
    }

    /// <summary>
    /// Static so it can be called without a scene instance; it skips the label and relies on Update
    /// to redraw it.
    /// </summary>
    public static void AddCoin(int coin) {
        int currentCoins = PlayerPrefsData.GetCoins();
        currentCoins += coin;
        PlayerPrefsData.SaveCoins(currentCoins);
    }
}
