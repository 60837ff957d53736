/*
 * Handles store purchases for this game: the button methods start a purchase by product id, and
 * when the base class reports a consumable purchase this grants coins or a card. The object
 * persists across scene loads.
 */
using UnityEngine;
using UnityEngine.Purchasing;



public class Iap : IapBase {
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    protected override void SuccessCONSUMABLE(string code) {
        Debug.Log("IAP    SuccessWithCode " + code);

        if (code.Equals(coins300)) {
            CoinsController.AddCoin(300);
        } else if (code.Equals(coins700)) {
            CoinsController.AddCoin(700);
        } else if (code.Equals(coins2400)) {
            CoinsController.AddCoin(2400);
        } else if (code.Equals(coins3300)) {
            CoinsController.AddCoin(3300);
        } else if (code.Equals(coins9900)) {
            CoinsController.AddCoin(9900);
        } else if (code.Equals(blueBox) || code.Equals(blackBox) || code.Equals(purpleBox)) {
            // Integer Random.Range excludes the upper bound, so one card is added at an index from
            // 0 to 16, matching ItemsController's 17 slots.
            ItemsController.AddCards(Random.Range(0, 17), 1);
        }

    }

    public void Purchase300() {
        Purchase(coins300);
    }

    public void Purchase700() {
        Purchase(coins700);
    }

    public void Purchase2400() {
        Purchase(coins2400);
    }

    public void Purchase3300() {
        Purchase(coins3300);
    }

    public void PurchaseBlue() {
        Purchase(blueBox);
    }

    public void PurchaseBlack() {
        Purchase(blackBox);
    }
}
