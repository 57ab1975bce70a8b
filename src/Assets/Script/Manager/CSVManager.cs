/*
 * On first access to Instance, loads every table named by CSVName's fields from Resources/CSVData
 * and parses each one into its dictionary. A field named CSV_Enemy reads CSVData/CSV_Enemy, builds
 * CSV_Enemy rows by reflection and fills CSV_EnemyDic, so the file, class and dictionary names
 * must line up. The row classes hold one public field per column, in column order.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.Collections.Generic;

public class CSVManager
{
    #region 变量
    private static CSVManager instance;
    public Dictionary<int, CSV_City> CSV_CityDic = new Dictionary<int, CSV_City>();
    public Dictionary<int, CSV_Name> CSV_NameDic = new Dictionary<int, CSV_Name>();
    public Dictionary<int, CSV_Equipment> CSV_EquipmentDic = new Dictionary<int, CSV_Equipment>();
    public Dictionary<int, CSV_News> CSV_NewsDic = new Dictionary<int, CSV_News>();
    public Dictionary<int, CSV_ReactionGame> CSV_ReactionGameDic = new Dictionary<int, CSV_ReactionGame>();
    public Dictionary<int, CSV_Enemy> CSV_EnemyDic = new Dictionary<int, CSV_Enemy>();
    public Dictionary<int, CSV_SkillGroup> CSV_SkillGroupDic = new Dictionary<int, CSV_SkillGroup>();
    public Dictionary<int, CSV_AIBehavior> CSV_AIBehaviorDic = new Dictionary<int, CSV_AIBehavior>();
    public Dictionary<int, CSV_Ranking> CSV_RankingDic = new Dictionary<int, CSV_Ranking>();
    public Dictionary<int, CSV_BubbleGame> CSV_BubbleGameDic = new Dictionary<int, CSV_BubbleGame>();

    public static CSVManager Instance
    {
        get
        {
            // instance is assigned before AnalysisData runs, so AnalysisData's own use of Instance
            // returns this object instead of recursing.
            if (instance == null)
            {
                instance = new CSVManager();
                instance.AnalysisData();
            }
            return instance;
        }
    }

    #endregion

    #region 方法

    private string[] GetFilesName()
    {
        FieldInfo[] fieldInfoArr = typeof(CSVName).GetFields();
        string[] str = new string[fieldInfoArr.Length];
        for (int i = 0; i < str.Length; i++)
        {
            str[i] = fieldInfoArr[i].Name;
        }
        return str;
    }

    private Dictionary<string, string> GetAllCSVDatas()
    {
        string[] fileNames = GetFilesName();
        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (int i = 0; i < fileNames.Length; i++)
        {
            // A missing resource leaves t null, and t.text then throws.
            TextAsset t = Resources.Load("CSVData/" + fileNames[i]) as TextAsset;
            dic.Add(fileNames[i], t.text);
        }
        return dic;
    }

    private void AnalysisOneData<T>(string datas, Dictionary<int, T> dic) where T : class, new()
    {
        // Rows split on CRLF with blank lines dropped. The first row sets the column count, so
        // shorter rows throw and extra cells are ignored; at least one line is required.
        string[] rowArr = datas.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        string[,] arr = new string[rowArr.Length, rowArr[0].Split(new string[] { "," }, StringSplitOptions.None).Length];
        for (int i = 0; i < arr.GetLength(0); i++)
        {
            string[] ArowArr = rowArr[i].Split(new string[] { "," }, StringSplitOptions.None);
            for (int j = 0; j < arr.GetLength(1); j++)
            {
                arr[i, j] = ArowArr[j];
            }
        }

        Type type = typeof(T);
        FieldInfo[] fieldInfoArr = type.GetFields();
        // Row 0 is skipped, row 1 holds a type tag for each column, and data starts at row 2.
        // Column 0 is the int key, and column j fills the (j-1)th public field. A repeated key
        // throws from Add.
        for (int i = 2; i < arr.GetLength(0); i++)
        {
            T t = new T();
            dic.Add(int.Parse(arr[i, 0]), t);
            for (int j = 1; j < arr.GetLength(1); j++)
            {
                switch (arr[1, j])
                {
                    case "int":
                        fieldInfoArr[j - 1].SetValue(t, int.Parse(arr[i, j]));
                        break;
                    case "float":
                        fieldInfoArr[j - 1].SetValue(t, float.Parse(arr[i, j], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    // Array cells are ;-separated floats, so "1.5;2" becomes {1.5, 2}; an empty
                    // cell fails float.Parse.
                    case "array":
                        string[] arrayRow = arr[i, j].Split(new string[] { ";" }, StringSplitOptions.None);
                        float[] recordRow = new float[arrayRow.Length];
                        for (int k = 0; k < recordRow.Length; k++)
                        {
                            recordRow[k] = float.Parse(arrayRow[k], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        fieldInfoArr[j - 1].SetValue(t, recordRow);
                        break;
                    case "string":
                        // Cells are split on commas, so ^ stands in for a comma inside string
                        // cells.
                        fieldInfoArr[j - 1].SetValue(t, arr[i, j].Replace("^", ","));
                        break;
                    // An unknown tag leaves that field at its default, but the column still uses
                    // up its field position.
                    default:
                        break;
                }
            }
        }
    }

    public void AnalysisData()
    {
        Dictionary<string, string> CSVDatasDic = GetAllCSVDatas();

        FieldInfo[] fieldInfos = typeof(CSVName).GetFields();
        foreach (var field in fieldInfos)
        {
            MethodInfo mInfo = typeof(CSVManager).GetMethod("AnalysisOneData", BindingFlags.NonPublic | BindingFlags.Instance);
            // The field name is resolved as a type name, and the target dictionary is the manager
            // field named name + "Dic".
            MethodInfo m = mInfo.MakeGenericMethod(Type.GetType(field.Name));
            m.Invoke(Instance, new object[] { CSVDatasDic[field.Name], typeof(CSVManager).GetField(field.Name + "Dic").GetValue(Instance) });
        }
    }

    #endregion
}

/// <summary>
/// EnemyID holds enemy row keys as floats; EnemyController truncates them and indexes by level
/// minus one, with entries 5 to 7 for the rounds of level 6.
/// </summary>
public class CSV_City
{
    public float[] EnemyID;
    public float[] RegularGoldWin;
    public float[] ChestReward;
}

public class CSV_Name
{
    public string Name;
}

public class CSV_Equipment
{
    public string SuitName;
    public int PriceValue;
    public float[] MoveSpeed;
    public float[] AttackSpeed;
    public float[] UpgradeValue;
}

public class CSV_News
{
    public int NewsType;
    public string Detail;
    public int PrestigeNeed;
}

public class CSV_ReactionGame
{
    public float Parameter1;
}

public class CSV_Enemy
{
    public int SkillGroup;
    public int AIBehavior;
    public float AttackSpeed;
    public float MoveSpeed;
}

public class CSV_SkillGroup
{
    public string Skill_1;
    public float SkillWeight_1;
    public string Skill_2;
    public float SkillWeight_2;
    public string Skill_3;
    public float SkillWeight_3;

}

/// <summary>
/// Times are seconds counted by EnemyAI; each range is a two-element [min, max] array passed to
/// Random.Range.
/// </summary>
public class CSV_AIBehavior
{
    public float AttackRange;
    public float[] IdleTimeRange;
    public float[] MoveRandomRange;
    public float[] FindEnemyTimeRange;
    public float AttackIntervalTime;
    public float WeightIdle;
    public float WeightMoveRandom;
    public float WeightSkillAction;
    public int Condition;
}

public class CSV_Ranking
{
    public int EnemyID;
}

public class CSV_BubbleGame
{
    public float Parameter1;
}
