/*
 * Tap handler for a supply-box bonus. OnEnable rewinds both tweens and hides the bonus, and
 * OnClick plays a sound and both tweens, then broadcasts SupplyBoxTapBonus.
 */
using UnityEngine;

public class SupplyBonusClick : MonoBehaviour
{
    public UISimplePlayTween tapPlayTween;
    public UISimplePlayTween bonusPlayTween;
    public Transform BonusItem;
    
	void Start () {
	
	}

    void OnEnable()
    {
        tapPlayTween.ResetToBeginning();
        bonusPlayTween.ResetToBeginning();
        bonusPlayTween.gameObject.SetActive(false);
    }

    void OnClick()
    {
        UnitsAudioHelper.PlayeUIClip("CheckoutBlueprint");
        tapPlayTween.Play();
        bonusPlayTween.gameObject.SetActive(true);
        bonusPlayTween.Play();
        // Listeners receive BonusItem's object name as a string, not the Transform itself.
        Messenger<string>.Broadcast("SupplyBoxTapBonus", BonusItem.name);
    }
}
