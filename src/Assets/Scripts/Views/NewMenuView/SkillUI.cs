/*
 * Shows twelve skill-combo buttons split across five suits and records the player's choice, each
 * combo being a set of three skill names. Positions line up across _SkillNames, skillBtns and the
 * children named "Skill_N". Awake builds the suit-to-index map, the name table and the button
 * wrappers, then wires the handlers. Picking a combo saves its index and names to
 * PlayerPrefsManager and redraws the current suit. A Play button raises E_PlayButton with that
 * combo's names and leaves the saved choice unchanged. UpdateSkillInfo shows only one suit's
 * buttons and sets their states from ownership, the equipped suit, suit level and the saved index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillUI : MonoBehaviour
{
    /// <summary>
    /// Holds the three skill names of one combo together with a suit number.
    /// </summary>
    public class skillNames
    {
        public string Skill_1_Name;
        public string Skill_2_Name;
        public string Skill_3_Name;

        public int SuitID = 0;


        public skillNames(string skill_1, string skill_2, string skill_3, int SuitID)
        {

            this.Skill_1_Name = skill_1;
            this.Skill_2_Name = skill_2;
            this.Skill_3_Name = skill_3;
            this.SuitID = SuitID;

        }

    }

    private skillNames[] _SkillNames;
    private skillBtn[] skillBtns;


    /// <summary>
    /// Receives the three skill names of the combo whose Play button was clicked.
    /// </summary>
    public delegate void SkillHandler(string skill_1, string skill_2, string skill_3);
    public event SkillHandler E_PlayButton;
    /// <summary>
    /// Maps suit IDs 1 to 5 to the combo indices that belong to each suit.
    /// </summary>
    private Dictionary<int, List<int>> skillIndex;
    private UILabel skillIndexLabel;
    /// <summary>
    /// This is the suit redrawn after a click on a skill button; only ChangeSuit changes it.
    /// </summary>
    private int curSuit = 1;

    /// <summary>
    /// When false, both skill clicks and Play clicks are ignored.
    /// </summary>
    public bool _canClickBtn = true;
    public bool canClickBtn
    {
        get
        {
            return _canClickBtn;
        }
        set
        {
            _canClickBtn = value;
        }
    }
    void Awake()
    {
        InitiateSkillIndex();
        SetSkillInfo();

        InitiateData();
        // Must follow InitiateData, which fills the skillBtns array this loops over.
        RegisterButtonMethod();
    }


    void SetSkillInfo()
    {
        // The index here is the combo number shared with skillBtns and with the "Skill_N" child
        // names.
        _SkillNames = new skillNames[12];
        _SkillNames[0] = new skillNames(
                    "AttackSmall", "AttackBig", "Block", 1);
        _SkillNames[1] = new skillNames(
                    "AttackSmall", "AttackTwice_Slow", "Block", 2);
        _SkillNames[2] = new skillNames(
                       "AttackSmall", "AttackTwice_Slow", "Block_Reactive", 2);
        _SkillNames[3] = new skillNames(
                       "AttackSmall", "AttackBig", "Retreat", 3);
        _SkillNames[4] = new skillNames(
                       "AttackSmall", "AttackTwice", "Block", 3);
        _SkillNames[5] = new skillNames(
                       "AttackSmall", "AttackTwice", "Block_Reactive", 3);
        _SkillNames[6] = new skillNames(
                       "AttackSmall", "AttackTwice_Slow", "Evade_Reactive", 4);
        _SkillNames[7] = new skillNames(
                       "AttackSmall", "AttackTwice", "Evade_Reactive", 4);
        _SkillNames[8] = new skillNames(
                       "AttackSmall", "BrokenAttack", "Evade_Reactive", 4);

        _SkillNames[9] = new skillNames(
                       "AttackSmall", "LightAttack", "Block", 5);
        _SkillNames[10] = new skillNames(
                       "AttackSmall", "LightAttack", "Evade_Reactive", 5);
        _SkillNames[11] = new skillNames(
                       "AttackSmall", "BrokenAttack", "Evade_Reactive", 5);

    }


    void InitiateSkillIndex()
    {
        List<int> suit1 = new List<int>() { 0, 1 };
        List<int> suit2 = new List<int>() { 2, 3 };
        List<int> suit3 = new List<int>() { 4, 5 };
        List<int> suit4 = new List<int>() { 6, 7, 8 };
        List<int> suit5 = new List<int>() { 9, 10, 11 };

        // Any suit ID not set here makes the lookup in UpdateSkillInfo throw KeyNotFoundException.
        skillIndex = new Dictionary<int, List<int>>();
        skillIndex[1] = suit1;
        skillIndex[2] = suit2;
        skillIndex[3] = suit3;
        skillIndex[4] = suit4;
        skillIndex[5] = suit5;
    }

	
    
    

    void UpdateSkillInfo(int suitID)
    {
        List<int> skillid = skillIndex[suitID];

        // The index label is visible only for the suit that is currently equipped.
        if (PlayerPrefsManager.CurEquipSuit == suitID)
            skillIndexLabel.gameObject.active = true;
        else
            skillIndexLabel.gameObject.active = false;

        // Hides every button first so that buttons of other suits do not stay on screen.
        foreach (skillBtn btn in skillBtns)
            btn.BtnShow(false);

        // Example: suit 4 owned and equipped at level 3 with saved index 6 gives button 6 use,
        // button 7 (star 3) canClick and button 8 (star 5) locked.
        for (int i = 0; i < skillid.Count; i++)
        {
            skillBtn curBtn = skillBtns[skillid[i]];

            curBtn.BtnShow(true);

            // An unowned suit locks all of its buttons.
            if (!PlayerPrefsManager.GetHaveSuit(suitID))
            {
                curBtn.SetBtnState(skillBtn.buttonState._lock);
            }

            else if (PlayerPrefsManager.CurEquipSuit != suitID)
            {
                // For a suit that is owned but not equipped, combos within reach are shown but
                // cannot be selected.
                if (PlayerPrefsManager.GetSuitLevel(suitID) >= curBtn.StarLevel)
                {
                    curBtn.SetBtnState(skillBtn.buttonState.cantClick);
                }
                else
                {
                    curBtn.SetBtnState(skillBtn.buttonState._lock);
                }
            }
            else
            {
                if (PlayerPrefsManager.CurSkillIndex != skillid[i])
                {
                    if (PlayerPrefsManager.GetSuitLevel(suitID) >= curBtn.StarLevel)
                    {
                        curBtn.SetBtnState(skillBtn.buttonState.canClick);
                    }
                    else
                    {
                        curBtn.SetBtnState(skillBtn.buttonState._lock);
                    }
                }
                else
                {
                    curBtn.SetBtnState(skillBtn.buttonState.use);
                }
            }
        }
    }
    /// <summary>
    /// Uses the given suit for the redraw but leaves curSuit unchanged.
    /// </summary>
    public void ChangeSkill(int suitID, int index)
    {
        SkillButtonMethod(index);
        UpdateSkillInfo(suitID);
    }

    public void ChangeSuit(int suitID)
    {
        UpdateSkillInfo(suitID);
        // Set after the redraw, so later skill clicks redraw this suit.
        curSuit = suitID;
    }

    void SkillButtonMethod(int index)
    {
            // An index outside 0 to 11 throws at the array lookup after CurSkillIndex has already
            // been written.
            PlayerPrefsManager.CurSkillIndex = index;
            PlayerPrefsManager.Skill_1_Name = _SkillNames[index].Skill_1_Name;
            PlayerPrefsManager.Skill_2_Name = _SkillNames[index].Skill_2_Name;
            PlayerPrefsManager.Skill_3_Name = _SkillNames[index].Skill_3_Name;

    }

    void SkillButtonMethod(GameObject button)
    {
        if (canClickBtn)
        {
            // A button named "Skill_7" splits into "Skill" and "7", giving index 7.
            int index = int.Parse(button.name.Split('_')[1]);
            SkillButtonMethod(index);
            UpdateSkillInfo(curSuit);
        }
    }


    void PlayButtonMethod(GameObject button)
    {
        if (canClickBtn)
        {
            // The Play object is a child of its skill button, so the parent's name gives the
            // index; for example, "Skill_10" gives 10.
            int index = int.Parse(button.transform.parent.name.Split('_')[1]);
            // The event is raised only when it has subscribers.
            if (E_PlayButton != null)
            {
                E_PlayButton(_SkillNames[index].Skill_1_Name, _SkillNames[index].Skill_2_Name, _SkillNames[index].Skill_3_Name);

                
            }
        }
    }
    void RegisterButtonMethod()
    {
        for(int i = 0;i < skillBtns.Length;i++)
        {
            UIEventListener.Get(skillBtns[i].BtnObj).onClick += SkillButtonMethod;
            UIEventListener.Get(skillBtns[i].PlayBtn).onClick += PlayButtonMethod;
        }
    }
    void InitiateData()
    {
        // The second argument is the suit level needed for the combo; 0 means no level is needed
        // and hides the star display.
        skillBtns = new skillBtn[12];
        skillBtns[0] = new skillBtn(transform.Find("Skill_" + 0), 0);
        skillBtns[1] = new skillBtn(transform.Find("Skill_" + 1), 5);
        skillBtns[2] = new skillBtn(transform.Find("Skill_" + 2), 0);
        skillBtns[3] = new skillBtn(transform.Find("Skill_" + 3), 5);
        skillBtns[4] = new skillBtn(transform.Find("Skill_" + 4), 0);
        skillBtns[5] = new skillBtn(transform.Find("Skill_" + 5), 5);
        skillBtns[6] = new skillBtn(transform.Find("Skill_" + 6), 0);
        skillBtns[7] = new skillBtn(transform.Find("Skill_" + 7), 3);
        skillBtns[8] = new skillBtn(transform.Find("Skill_" + 8), 5);
        skillBtns[9] = new skillBtn(transform.Find("Skill_" + 9), 0);
        skillBtns[10] = new skillBtn(transform.Find("Skill_" + 10), 3);
        skillBtns[11] = new skillBtn(transform.Find("Skill_" + 11), 5);

        skillIndexLabel = transform.Find("SkillIndex_Label").GetComponent<UILabel>();
    }
    /// <summary>
    /// Wraps one skill button transform and caches its Lock, Value, Star and Play children.
    /// </summary>
    public class skillBtn
    {
        public enum buttonState
        {
            use,
            canClick,
            cantClick,
            _lock
        };
        private GameObject _playBtn;

        public GameObject PlayBtn
        {
            get { return _playBtn; }
        }

        private GameObject _BtnObj;
        public GameObject BtnObj
        {
            get
            {
                return _BtnObj;
            }
        }

        UISprite btnSprite;
        GameObject LockObj;
        Collider collider;
        UILabel starValue;
        int _StarLevel;
        GameObject starObj;
        public int StarLevel
        {
            get
            {
                return _StarLevel;
            }

        }

        public skillBtn(Transform btnTrans, int StarLevel)
        {
            btnSprite = btnTrans.GetComponent<UISprite>();
            LockObj = btnTrans.Find("Lock").gameObject;
            collider = btnTrans.collider;
            _BtnObj = btnTrans.gameObject;
            starValue = btnTrans.Find("Value").GetComponent<UILabel>();
            _StarLevel = StarLevel;
            starObj = btnTrans.Find("Star").gameObject;
            _playBtn = btnTrans.Find("Play").gameObject;
        }

        private void StarLabelShow(int starCount)
        {
            // BtnShow reactivates all children first, so a zero star level hides the label and
            // star again right after.
            if (starCount == 0)
            {
                starValue.gameObject.active = false;
                starObj.active = false;
            }
            else
            {
                starValue.text = starCount + "";
            }

        }
        /// <summary>
        /// Showing reactivates every child, Lock included, before the star display is set;
        /// UpdateSkillInfo then calls SetBtnState, which sets Lock again.
        /// </summary>
        public void BtnShow(bool isShow)
        {
            if (isShow)
            {
                BtnObj.gameObject.SetActiveRecursively(true);
                StarLabelShow(_StarLevel);
            }
            else
            {
                
                BtnObj.gameObject.SetActiveRecursively(false);
            }
        }

        public void SetBtnState(buttonState state)
        {
            // Only canClick enables the collider. use shows "skill1" with no collider, so the
            // chosen combo cannot be picked again. cantClick and _lock share "skill3" and differ
            // only in the Lock object.
            switch (state)
            {
                case buttonState.use:
                    {
                        btnSprite.spriteName = "skill1";
                        LockObj.active = false;
                        collider.enabled = false;
                        break;
                    }
                case buttonState.canClick:
                    {
                        btnSprite.spriteName = "skill2";
                        LockObj.active = false;
                        collider.enabled = true;
                        break;
                    }
                case buttonState.cantClick:
                    {
                        btnSprite.spriteName = "skill3";
                        LockObj.active = false;
                        collider.enabled = false;
                        break;
                    }
                case buttonState._lock:
                    {
                        btnSprite.spriteName = "skill3";
                        LockObj.active = true;
                        collider.enabled = false;
                        break;
                    }
                default:
                    break;
            }
        }
    }

}
