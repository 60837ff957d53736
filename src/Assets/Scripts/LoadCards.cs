/*
 * Loads the saved card lists when this object wakes, so ItemsController's getters have data.
 */
using UnityEngine;


public class LoadCards : MonoBehaviour {
    private void Awake() {
        ItemsController.LoadItems();
    }
}
