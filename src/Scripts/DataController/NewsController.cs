/*
 * Picks one news line per call in a fixed priority. A pending pay news comes first, then the first
 * unseen one-time news that the player's star total unlocks, and otherwise a random unlocked
 * normal news. Picking a pay or one-time news also updates saved flags, so repeated calls move
 * through those entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 主界面滚动新闻的选择
/// CSV_News.NewsType : 0 普通新闻(随机), 1 只显示一次的新闻, 2 支付成功后的新闻
/// CSV_News.PrestigeNeed : 显示该新闻需要的星星总数
/// </summary>
public class NewsController
{
    private const int NormalNews = 0;
    private const int OnceNews = 1;
    private const int PayNews = 2;

    /// <summary>
    /// 选出下一条要显示的新闻
    /// </summary>
    /// <returns>新闻内容</returns>
    public string NewsChoice()
    {
        Dictionary<int, CSV_News> newsDic = CSVManager.Instance.CSV_NewsDic;
        int prestige = PlayerPrefsManager.StarCountValue;

        //支付成功后先显示一次支付的新闻
        if (PlayerPrefsManager.PayNews)
        {
            foreach (KeyValuePair<int, CSV_News> item in newsDic)
            {
                if (item.Value.NewsType == PayNews)
                {
                    // The pay flag is cleared only when a pay entry is found and returned.
                    PlayerPrefsManager.PayNews = false;
                    return item.Value.Detail;
                }
            }
        }

        //达到声望而还没显示过的一次性新闻
        foreach (KeyValuePair<int, CSV_News> item in newsDic)
        {
            if (item.Value.NewsType == OnceNews && !PlayerPrefsManager.GetOnceNews(item.Key) && prestige >= item.Value.PrestigeNeed)
            {
                // The entry is marked as shown before returning, so the next call skips it.
                PlayerPrefsManager.SetOnceNews(item.Key, true);
                return item.Value.Detail;
            }
        }

        //其余从达到声望的普通新闻中随机一条
        List<string> normalNews = new List<string>();
        foreach (KeyValuePair<int, CSV_News> item in newsDic)
        {
            if (item.Value.NewsType == NormalNews && prestige >= item.Value.PrestigeNeed)
            {
                normalNews.Add(item.Value.Detail);
            }
        }
        if (normalNews.Count == 0)
        {
            // Returns an empty string when no normal news is unlocked, for example when the star
            // total is below every normal entry's requirement.
            return string.Empty;
        }
        // The int overload excludes the upper bound, so with 3 entries the index is 0, 1 or 2.
        return normalNews[Random.Range(0, normalNews.Count)];
    }
}
