/*
 * Drives the main menu screen. InitiateData looks up the textures, sprites, labels and nine tab
 * highlight objects under the UI root, and has to run before any other method because they all use
 * those references. BackGroundShow and ChangeCity swap city artwork and tab highlights. Gold and
 * diamond labels are set directly, counted up step by step in IEUpdateDiamond, or handed to a
 * CountChange. ViewUpdate, called each frame, scrolls one news line leftwards and times when the
 * next one starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏主菜单视图类
/// </summary>
public class GameMenuView : MVC_View
{
	UITexture cityTexture;//右上角的地图图片
	UITexture backgroundTexture;//背景图片

	UISprite cityNameSprite;//右下角的城市名字
	GameObject informationObj;// 右上角那一块包括了玩家钻石和金额的信息板
	
	Transform cityTextureTransform;//右上角的城市图片的位置信息
	UISprite flagSprite;//左上角的市旗帜
	/// <summary>
	/// Index i holds the highlight for the city with ID i + 1.
	/// </summary>
	GameObject[] tabsGameObject = new GameObject[9];//右侧的XXX切换按钮序列
	CountChange cashChange;//金币上限的按钮
	UILabel goldLabel;//金币值
	UILabel DiamondLabel;//金刚石值
	int curDiamond;
	int curCash;

	// 新闻主界面相关内容
	public bool showNews;//是否要展示新闻（从GuideController中返回）
	private float rollSpeed = 0.25f;// 移动速度
	private float newsPeriod = 20f;//新闻显示的周期
	private float firstNewsTime = 4f;//第一条出现的时间
	private Transform newsTrans;
	private UILabel newsLabel;
	/// <summary>
	/// Label width is estimated from the character count: a 30-character line gets width 300.
	/// </summary>
	private int charWidthRatio = 10; // 因为UILabel只能获得自然宽度，我自己对应出每个字，粗略认为是宽度的十分之一
	private float newsWide;//该条新闻的长度
	private bool isNewsMoved;//新闻是否已经开始向左移动
	private float newsTime;//用于计时
	private bool hasPlayFirstNews;//是否已经播放过第一条新闻的标志
	private NewsController news;

	//_____________________________________________________________ Base method ____________________________________________________________________

	//背景图片改变方法（调用ResourcesManager）
	public void BackGroundShow(CityName cityName)
	{
		backgroundTexture.mainTexture = ResourcesManager.LoadTexture(cityName.ToString());

		cityNameSprite.spriteName = cityName.ToString () + "_Label";
		cityNameSprite.MakePixelPerfect();
		float y = cityNameSprite.transform.localPosition.y;
		// These two city labels are shifted 20 units left; every other label is centred
		// horizontally, and each keeps its current height.
		if(cityName == CityName.Australia || cityName == CityName.Houston)
			cityNameSprite.transform.localPosition = Vector3.left*20f + y*Vector3.up;
		else
			cityNameSprite.transform.localPosition = y*Vector3.up;

		// The flag sits to the right of the label's centre at half the sprite width plus 30: a
		// 200-wide sprite puts the flag at x = 130.
		float flagX = cityNameSprite.GetAtlasSprite().width/2 + 30;
		y = flagSprite.transform.localPosition.y;

		// Chicago and Houston share the America flag sprite.
		if (cityName == CityName.Chicago || cityName == CityName.Houston)
			flagSprite.spriteName = "Map_" + CityName.America;
		else
			flagSprite.spriteName = "Map_" + cityName;
		flagSprite.transform.localPosition = flagX * Vector3.right + Vector3.up*y;

		int cityID = (int)cityName;
		// Only the tab at index cityID - 1 is shown and every other tab is hidden. For example,
		// cityID 3 shows index 2.
		for (int index = 0; index < tabsGameObject.Length; index++)
		{
			if (cityID == index + 1)
				tabsGameObject[index].SetActiveRecursively(true);
			else
				tabsGameObject[index].SetActiveRecursively(false);
		}
	}
	//城市小地图改变方法（调用ResourcesManager）
	public void ChangeCity(int CityID)
	{
		// City IDs above 7 fall back to the first map image.
		if (CityID > 7)
			cityTexture.mainTexture = ResourcesManager.LoadTexture ("map" + 1);
		else
			cityTexture.mainTexture = ResourcesManager.LoadTexture ("map" + CityID);
		// Lets Unity free the replaced map texture, which is no longer referenced.
		Resources.UnloadUnusedAssets();
	}

	//钻石值更改
	public void ChangeDiamond(int Diamond)
	{
		DiamondLabel.text = Diamond.ToString();
	}

	//金币值更改
	public void ChangeGold(int gold)
	{
		goldLabel.text = gold.ToString();
	}

	public void UpdateUpperData()
	{
		ChangeDiamond(PlayerPrefsManager.Diamond);
		ChangeGold(PlayerPrefsManager.Gold);

		// Caches the shown values as the starting points for later count-up animation.
		curDiamond = PlayerPrefsManager.Diamond;
		curCash = PlayerPrefsManager.Gold;
	}

	public void UpdateDataDynamic(int current, int target)
	{
		cashChange.SetTargetValue(current, target);
	}

	IEnumerator IEUpdateDiamond()
	{
		// Counting starts from what the labels show now. int.Parse throws if a label holds
		// non-numeric text.
		curCash = int.Parse(goldLabel.text);
		curDiamond = int.Parse(DiamondLabel.text);
		
		bool isDiamondDone = false;
		bool isGoldDone = false;
		
		WaitForSeconds deltaTime = new WaitForSeconds(0.04f);
		
		while (true)
		{
			// Each 0.04 s tick moves a value up by one, so a gap of 50 takes about two seconds.
			// Both values move in the same tick.
			if (curDiamond != PlayerPrefsManager.Diamond)
			{
				curDiamond ++;
				DiamondLabel.text = curDiamond.ToString();
			}
			else
				isDiamondDone = true;
			
			if (curCash != PlayerPrefsManager.Gold)
			{
				curCash ++;
				goldLabel.text = curCash.ToString();
			}
			else
				isGoldDone = true;
			
			// The loop ends only once both values match their stored targets in the same pass.
			if (isDiamondDone && isGoldDone)
				break;
			
			yield return deltaTime;
		}
	}
	
	// _____________________________ 新闻有关的方法 ______________________________________

	public void NewsStart()
	{
		//防止UIlabel的自动换行保证只能是一行
		newsLabel.text = news.NewsChoice();
		// Sets the width explicitly so the label stays on one line, using the per-character
		// estimate above.
		newsLabel.width = newsLabel.text.Length * charWidthRatio;
		newsWide  = newsLabel.width;

		isNewsMoved = true;
		// Places the line one full width to the right, just off the visible start.
		newsTrans.localPosition = Vector3.right*newsWide;
	}

	public void ViewUpdate()
	{
		if (!showNews)
			return;

		// 如果新闻还没移动完
		if (isNewsMoved)
		{
			// Moves left by rollSpeed world units per second, independent of frame rate.
			newsTrans.position -= Vector3.right * rollSpeed * Time.deltaTime;
			
			// Once the line has moved past its own width to the left, scrolling stops and the gap
			// timer restarts from zero.
			if (newsTrans.localPosition.x < -newsWide)
			{
				isNewsMoved = false;
				newsTime = 0f;
			}
		}
		else
		{
			// The first news line waits firstNewsTime (4 s) from the start. Each later one waits
			// newsPeriod (20 s) after the previous line finishes scrolling.
			if (hasPlayFirstNews)
			{
				if (newsTime > newsPeriod)
				{
					NewsStart();
					hasPlayFirstNews = true;
				}
				else
					newsTime += Time.deltaTime;
			}
			else
			{
				if (newsTime > firstNewsTime)
				{
					NewsStart();
					hasPlayFirstNews = true;
				}
				else
					newsTime += Time.deltaTime;
			}
		}
	}

	//_____________________________________________________________ Auxiliary method ____________________________________________________________________

	public void InitiateData(Transform UIRoot, NewsController news, GameMenuController controller)
	{
		Transform cityPanel = UIRoot.Find("CityChangeMenu");
		Transform upperPanel = UIRoot.Find("UpperUI");
		Transform dataShowParnet = upperPanel.Find("DataShow");

		cityTextureTransform = cityPanel.Find("City_Texture");
		cityTexture = cityTextureTransform.GetComponent<UITexture>();
		goldLabel = dataShowParnet.Find("Gold").Find("Gold_Label").GetComponent<UILabel>();
		DiamondLabel = dataShowParnet.Find("Diamond").Find("Diamond_Label").GetComponent<UILabel>();

		// 新闻
		newsTrans = UIRoot.Find("News_Panel").Find("News_Label");
		newsLabel = newsTrans.GetComponent<UILabel>();
		// Initial width, used until NewsStart computes one from the text.
		newsWide = newsLabel.width;
		this.news = news;

		flagSprite = cityPanel.Find("CityName_Sprite").Find("Flag_Sprite").GetComponent<UISprite>();
		backgroundTexture = UIRoot.Find("BackGroundParent").Find("BackGround_Texture").GetComponent<UITexture>();
		Transform tabsPanelTransform = cityPanel.Find("Tabs_Parent");
		cityNameSprite = cityPanel.Find("CityName_Sprite").GetComponent<UISprite>();

		for (int index = 0; index < tabsGameObject.Length; index++)
		{
			// Expects children named Tabs_1 to Tabs_9, each with a Select_Sprite child.
			tabsGameObject[index] = tabsPanelTransform.Find("Tabs_" + (index + 1)).Find("Select_Sprite").gameObject;
		}

		// The CountChange component on the gold label is what UpdateDataDynamic drives.
		cashChange = goldLabel.GetComponent<CountChange>();
	}

	protected override void InitiateName()
	{
		_name = "GameMenu";
	}
}
