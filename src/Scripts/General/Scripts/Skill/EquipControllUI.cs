/*
 * Sets the icons of three buttons and moves a highlight sprite onto one of them by index. Button
 * positions and icon sprites are cached once by InitiateData, which is public and guarded by a
 * flag. Callers can therefore run it before Awake, and any later call does nothing.
 */
using UnityEngine;

public class EquipControllUI : MonoBehaviour {

#region 内部属性
    private bool hasInitiateData = false;
    private Vector3 attackPos;
    private Vector3 skillPos;
    private Vector3 defencePos;
    private UISprite attackSprite;
    private UISprite skillSprite;
    private UISprite defenceSprite;
    private Transform lightTrans;
#endregion

#region unity method
    void Awake() { 
        if (!hasInitiateData) {
            InitiateData();
        }
    }
#endregion

#region 公共方法
    /// <summary>
    /// 进行技能切换
    /// </summary>
    public void SkillChange(string skill_1, string skill_2, string skill_3) {
        // The arguments are sprite names for the attack, skill and block icons, in that order.
        attackSprite.spriteName = skill_1;
        skillSprite.spriteName = skill_2;
        defenceSprite.spriteName = skill_3;
        attackSprite.MakePixelPerfect();
        skillSprite.MakePixelPerfect();
        defenceSprite.MakePixelPerfect();

        // Scale is set after MakePixelPerfect, so the 0.8 factor applies on top of the size that
        // call sets.
        attackSprite.transform.localScale = (Vector3.one* 0.8f);
        defenceSprite.transform.localScale = (Vector3.one* 0.8f);
        skillSprite.transform.localScale = (Vector3.one * 0.8f);
    }

    public void EquiControllPanelShow(bool isShow) {
        if (isShow) {
            gameObject.SetActiveRecursively(true);
        } else { 
            gameObject.SetActiveRecursively(false);
        }
    }


    /// <summary>
    /// Index 1, 2 and 3 place the light on the attack, skill and block buttons; any other value,
    /// including 0, hides it.
    /// </summary>
    public void LightPosChange(int index) {
        switch (index) {
            case 1:
                lightTrans.gameObject.active = true;
                lightTrans.localPosition = attackPos;
                break;
            case 2:
                lightTrans.gameObject.active = true;
                lightTrans.localPosition = skillPos;
                break;
            case 3:
                lightTrans.gameObject.active = true;
                lightTrans.localPosition = defencePos;
                break;
            default:
                lightTrans.gameObject.active = false;
                break;
        }
    }

    public void InitiateData() {
        if (!hasInitiateData) {
            Transform attackTrans = transform.Find("Attack_Button");
            Transform skillTrans = transform.Find("Skill_Button");
            Transform defenceTrans = transform.Find("Block_Button");

            // Light_Sprite is a child of this transform, like the buttons, so their local
            // positions can be copied onto it directly.
            attackPos = attackTrans.localPosition;
            skillPos = skillTrans.localPosition;
            defencePos = defenceTrans.localPosition;
            lightTrans = transform.Find("Light_Sprite");

            attackSprite = attackTrans.Find("Sprite").GetComponent<UISprite>();
            skillSprite = skillTrans.Find("Sprite").GetComponent<UISprite>();
            defenceSprite = defenceTrans.Find("Sprite").GetComponent<UISprite>();

            hasInitiateData = true;
        }
    }
#endregion
}
