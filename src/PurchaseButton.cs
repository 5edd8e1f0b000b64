/*
 * On click, asks the StoreManager instance to buy itemName unless the name is null or empty.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour {

    public string itemName;

    void OnClick() {
        if(string.IsNullOrEmpty(itemName)) {
            return;
        }
        StoreManager.instance.Purchase(itemName);
    }
}
