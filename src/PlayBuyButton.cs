using UnityEngine;
using Reign;

/// <summary>
/// The button under the selected item: plays an unlocked character, buys a locked one with coins
/// and buys an in-app purchase through the store.
/// </summary>
public class PlayBuyButton : MonoBehaviour {
    public delegate void BuyAction();
    public static event BuyAction OnBuyCharacter;

    private TextMesh textMesh;
    private CharacterModel character;
    private InAppPurchaseInfo inAppPurchase;

    private void Awake() {
        textMesh = GetComponent<TextMesh>();
    }

    public void SetCharacterState(CharacterModel characterModel) {
        character = characterModel;
        inAppPurchase = null;
        if (characterModel.IsUnlocked)
            textMesh.text = "Play";
        else
            textMesh.text = characterModel.Price.ToString();
    }

    public void SetIAPState(InAppPurchaseInfo iapInfo) {
        inAppPurchase = iapInfo;
        character = null;
        textMesh.text = "Buy";
    }

    private void OnMouseUpAsButton() {
        if (inAppPurchase != null)
            InAppPurchaseManager.Buy(inAppPurchase.Name, PurchaseCallback);
        else if (character != null && character.IsUnlocked)
            Application.LoadLevel(0);
        else if (character != null)
            BuyWithCoins();
    }

    /// <summary>
    /// The unlock is saved under the character's Name, where CharacterModel.Start reads it. Too few
    /// coins change nothing.
    /// </summary>
    private void BuyWithCoins() {
        int coins = PlayerPrefs.GetInt("Coins", 0);
        if (coins >= character.Price) {
            PlayerPrefs.SetInt("Coins", coins - character.Price);
            PlayerPrefs.SetInt(character.Name, 1);
            character.UnlockCharacter();
            textMesh.text = "Play";
            if (OnBuyCharacter != null)
                OnBuyCharacter();
        }
    }

    /// <summary>
    /// Only a paid answer unlocks the purchase.
    /// </summary>
    private void PurchaseCallback(bool paid) {
        if (paid) {
            PlayerPrefs.SetInt(inAppPurchase.Name, 1);
            if (OnBuyCharacter != null)
                OnBuyCharacter();
        }
    }
}
