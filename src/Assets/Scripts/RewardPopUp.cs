/*
 * Shows a popup with a cash or gem icon and an amount, and closes it through the Continue button
 * or the back stack. RewardPanelShow pushes a back handler that calls ClosePopUp with null. A
 * button click calls ClosePopUp with the button, and only that path removes the top BackListener
 * entry. The Continue button swaps its own sprites while held.
 */
using UnityEngine;

public class RewardPopUp : MonoBehaviour {
	
	#region private member
	
	private UISprite currencySprite;
	private UILabel valueLabel;
    private UISprite continueBtnBack;
    private UISprite continueBtnFoward;
	#endregion
	
	#region Mono method
	
	private void Awake() {
		InitiateData();
	}
	
	#endregion
	
	#region public method
	
	private void ClosePopUp(GameObject button) {
		gameObject.SetActiveRecursively(false);
        if (button != null)
        {
            BackListener.RemoveTopMethod();
        }
	}
	
	public void RewardPanelShow(bool isCash, int value) {
        // The pushed handler passes null, so closing by back does not pop a second entry.
        BackListener.PushBackMethod(() => { ClosePopUp(null); });
        gameObject.SetActiveRecursively(true);

		if(isCash == true) {
			currencySprite.spriteName = "cashBig";
		} else {
			currencySprite.spriteName = "Gem_Big";
		}
		
		valueLabel.text = value.ToString();
		gameObject.SetActiveRecursively(true);

	}
	
	#endregion
	
	#region private method
	
	private void InitiateData() {
		
		currencySprite = transform.Find("Currency_Sprite").GetComponent<UISprite>();
		valueLabel = transform.Find("Value").GetComponent<UILabel>();
        
		UIEventListener.Get(transform.Find("Continue_Button").gameObject).onClick += ClosePopUp;
        // This handler reads continueBtnBack and continueBtnFoward, which are assigned just below.
        // Awake finishes before any press, so both are set by then.
        UIEventListener.Get(transform.Find("Continue_Button").gameObject).onPress += (button, isPressed) =>
        {
            if (isPressed)
            {
                continueBtnBack.spriteName = "Down_button2";
                continueBtnFoward.spriteName = "continue2";
            }
            else
            {
                continueBtnBack.spriteName = "Down_button1";
                continueBtnFoward.spriteName = "continue";
            }
        };

        continueBtnBack = transform.Find("Continue_Button").GetComponent<UISprite>();
        continueBtnFoward = continueBtnBack.transform.Find("Sprite").GetComponent<UISprite>();
	}
	
	#endregion
}
