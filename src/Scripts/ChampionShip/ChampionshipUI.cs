/*
 * Drives a knockout bracket display with eight first-round slots, four second-round slots, two
 * third-round slots and one final slot, each wrapped in a championshipGrid built from child
 * objects named by round and position. Slot 0 of every round is the player, labelled "You", while
 * names holds the opponents still in play and is narrowed to the survivors at each round. The
 * round methods are meant to run in order: first, second, third, then final. Showing fades the
 * panel in and pushes a back handler; closing hides it and raises GameStart.
 */
using UnityEngine;

public class ChampionshipUI : MonoBehaviour {

#region 内部类
    /// <summary>
    /// Wraps one bracket slot: its border sprite, name label and connector line sprites, restyled
    /// together by state.
    /// </summary>
    private class championshipGrid {
        private UISprite borderSprite;
        private UILabel nameLabel;
        private UISprite[] lineSprites;

        public enum gridState { 
            current,
            lose,
            win
        };
        public championshipGrid(Transform target) { 
            borderSprite = target.GetComponent<UISprite>();
            nameLabel = target.Find("Label").GetComponent<UILabel>();
            // lineSprites is filled only when the slot has a LineParent child; each child of it
            // contributes one sprite, in child order.
            Transform lineParent = target.Find("LineParent") ;
            if (lineParent != null) {
                lineSprites = new UISprite[lineParent.childCount];
                for (int i = 0; i < lineSprites.Length; i++) {
                    lineSprites[i] = lineParent.GetChild(i).GetComponent<UISprite>();
                }
            }
        }
        public void SetName(string name) { 
            nameLabel.text = name;
        }
        /// <summary>
        /// Current and lose use the same line sprite and differ only in the border; win switches
        /// both the border and the lines.
        /// </summary>
        public void SetGridState(gridState state) {
            switch (state) {
                case gridState.lose:
                    borderSprite.spriteName = "promotion_4";
                    for (int i = 0; i < lineSprites.Length; i++) {
                        lineSprites[i].spriteName = "line_1";
                    }
                    break;
                case gridState.current:
                    borderSprite.spriteName = "promotion_2";
                    for (int i = 0; i < lineSprites.Length; i++) {
                        lineSprites[i].spriteName = "line_1";
                    }
                    break;
                case gridState.win:
                    borderSprite.spriteName = "promotion_3";
                    for (int i = 0; i < lineSprites.Length; i++) {
                        lineSprites[i].spriteName = "line_3";
                    }
                    break;
            }
        }
    }
#endregion

#region 内部属性
    private championshipGrid[] round_1;
    private championshipGrid[] round_2;
    private championshipGrid[] round_3;
    private championshipGrid finalGrid;

    private TweenAlpha tweenAlpha;
    /// <summary>
    /// Opponent names for the current round in slot order, starting at slot 1; each round method
    /// replaces it with that round's survivors.
    /// </summary>
    private string[] names;
#endregion

#region 事件
    event Void_NoneHandler GameStart;
#endregion

#region unity method
    void Awake() { 
        InitiateData();
        RegisterButtonEvent();
    }

#endregion

#region 公共方法
    /// <summary>
    /// 设置第一轮的信息
    /// </summary>
    public void SetFirstRoundInfo(string[] names){
        this.names = names;

        // names may hold at most seven entries, because name i goes to slot i+1 of the eight
        // first-round slots.
        round_1[0].SetGridState(championshipGrid.gridState.current);
        round_1[0].SetName("You");
        for (int i = 0; i < names.Length; i++) {
            round_1[i + 1].SetGridState(championshipGrid.gridState.lose);
            round_1[i + 1].SetName(names[i]);
        }
    }

    /// <summary>
    /// 第二轮 第一名是自己
    /// </summary>
    public void SetSecondRoundInfo(int ranking_1, int ranking_2, int ranking_3) { 
        // Rankings are 1-based slot numbers in round 1, and slot 1 is the player, so slot n maps
        // to names[n-2]; ranking 3, for example, picks names[1], which SetFirstRoundInfo placed in
        // round_1[2].
        string name_1 = names[ranking_1-2];
        string name_2 = names[ranking_2-2];
        string name_3 = names[ranking_3-2];

        names = new string[] { name_1, name_2, name_3 };

        for (int i = 0; i < round_1.Length; i++) {
            // i+1 turns the array index into the same 1-based slot number that the rankings use.
            if (i == 0 || i+1 == ranking_1 || i+1 == ranking_2 || i+1 == ranking_3) {
                round_1[i].SetGridState(championshipGrid.gridState.win);
            } else {
                round_1[i].SetGridState(championshipGrid.gridState.lose);
            }
        }

        // Only slot 0 gets a state here; slots 1 to 3 just receive the three survivors' names in
        // the order of the ranking arguments.
        for (int i = 0; i < round_2.Length; i++) {
            if (i == 0) {
                round_2[0].SetGridState(championshipGrid.gridState.current);
                round_2[0].SetName("You");
            } else {
                round_2[i].SetName(names[i-1]);
            }
        }
    }

    /// <summary>
    /// 第三轮 第二名是自己
    /// </summary>
    public void SetThirdRoundInfo(int ranking) {
        // ranking is a 1-based slot in round 2, from 2 to 4, and maps into the three-name array
        // the same way; ranking 4 picks names[2], which is shown in round_2[3].
        string name = names[ranking-2];
        names = new string[] { name };
        
        for(int i = 0; i < round_2.Length; i++){
            if (i == 0 || i+1 == ranking) {
                round_2[i].SetGridState(championshipGrid.gridState.win);
            } else { 
                round_2[i].SetGridState(championshipGrid.gridState.lose);
            }
        }
        round_3[0].SetGridState(championshipGrid.gridState.current);
        round_3[0].SetName("You");
        round_3[1].SetName(names[0]);
    }

    /// <summary>
    /// 获胜
    /// </summary>
    public void SetFinalRoundInfo() {
        // Marks the player as beating the one remaining opponent; the final slot gets only a name,
        // not a state.
        round_3[1].SetGridState(championshipGrid.gridState.lose);
        round_3[0].SetGridState(championshipGrid.gridState.win);
        finalGrid.SetName("You");
    }

    public void ChampionShipShow() { 
        gameObject.SetActiveRecursively(true);
        // Resetting first makes every show fade in from the tween's start rather than from where
        // the previous show stopped.
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        // Back input closes with a null button, which ChampionShipClose treats as coming from this
        // handler.
        BackListener.PushBackMethod(new Void_NoneHandler(() => { 
            ChampionShipClose(null);
        }));
    }

    public void ChampionShipClose(GameObject button) {
        gameObject.SetActiveRecursively(false);
        // GameStart fires on every close, whether from back input or from a tap on the background.
        if (GameStart != null) { 
            GameStart();
        }
        // A non-null button means the background was tapped, so the back handler pushed by
        // ChampionShipShow is popped here.
        if (button != null) {
            BackListener.RemoveTopMethod();
        }
    }

    public void RegiSterGameStartMethod(Void_NoneHandler gameStart) {
        // Clearing first keeps at most one handler, so registering again replaces the old one
        // instead of adding to it.
        GameStart = null;
        GameStart += gameStart;
    }
#endregion

#region 私有方法
    private void InitiateData() {
        // Slots are looked up as round_position under Background, so "2_3" is the third round-two
        // slot and "4_1" is the final.
        Transform background = transform.Find("Background");

        round_1= new championshipGrid[8];
        round_2 = new championshipGrid[4];
        round_3 = new championshipGrid[2];
        for (int i = 0; i < round_1.Length; i++) { 
            round_1[i] = new championshipGrid(background.Find("1_"+(i+1)));
        }
        for (int i = 0; i < round_2.Length; i++) { 
            round_2[i] = new championshipGrid(background.Find("2_"+(i+1)));
        }
        for (int i = 0; i < round_3.Length; i++){
            round_3[i] = new championshipGrid(background.Find("3_"+(i+1)));
        }
        finalGrid = new championshipGrid(background.Find("4_"+1));

        tweenAlpha = background.GetComponent<TweenAlpha>();
    }

    private void RegisterButtonEvent() {
        // The whole background acts as the close button.
        UIEventListener.Get(transform.Find("Background").gameObject).onClick += ChampionShipClose;
    }
#endregion

}
