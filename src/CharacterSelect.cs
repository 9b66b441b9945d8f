/*
 * Shows the item that sits in the selection slot. When a Character or InAppPurchase collider
 * enters this trigger, its first child is reparented here, the name and caption are set,
 * PlayBuyButton switches to that item and the child gets CharacterSelected. On exit, this object's
 * first child is handed back to the leaving collider and sent CharacterDeselected.
 */
using UnityEngine;

public class CharacterSelect : MonoBehaviour {
    public TextMesh Name;
    public TextMesh Center;
    public PlayBuyButton PlayBuy;
    private MeshRenderer textMeshRenderer;
	
	void Start () {
        textMeshRenderer = Name.GetComponent<MeshRenderer>();
	}

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Character") {
            Transform character = other.transform.GetChild(0);
            CharacterModel characterModel = character.GetComponent<CharacterModel>();
            // Reparenting makes this slot the target that the model's MoveToTarget eases toward.
            character.parent = transform;
            if (characterModel.IsUnlocked)
                textMeshRenderer.material.color = Color.white;
            else
                textMeshRenderer.material.color = Color.gray;
            Name.text = characterModel.Name;
            Center.text = "chases";
            Center.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

            PlayBuy.SetCharacterState(characterModel);

            character.SendMessage("CharacterSelected");
        }
        if (other.tag == "InAppPurchase") {
            Transform iap = other.transform.GetChild(0);
            InAppPurchaseInfo iapInfo = iap.GetComponent<InAppPurchaseInfo>();
            iap.parent = transform;
            Name.text = "";
            Center.text = "In-App Purchase:\n" + iapInfo.Name;
            Center.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

            PlayBuy.SetIAPState(iapInfo);

            iap.SendMessage("CharacterSelected");      
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.tag == "Character") {
            // Relies on the returning item being this slot's child 0, as placed on enter.
            Transform character = transform.GetChild(0);
            character.parent = other.transform;
            character.SendMessage("CharacterDeselected");
        }
        if (other.tag == "InAppPurchase") {
            Transform iap = transform.GetChild(0);
            iap.parent = other.transform;
            iap.SendMessage("CharacterDeselected");
        }
    }
}
