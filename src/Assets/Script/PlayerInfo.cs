/*
 * Reads the equipped suit ID and that suit's saved level, looks the suit up in the equipment
 * table, and copies that level's attack and move speed bonuses into two public fields. The
 * constructor fills them once; later changes need UpdatePlayerProperty.
 */
using UnityEngine;

/// <summary>
/// 玩家属性：由当前装备的套装及其等级决定(CSV_Equipment)
/// </summary>
public class PlayerInfo : Singleton<PlayerInfo>
{
    /// <summary>
    /// 攻速加成(动画速度 = 1 + 攻速)
    /// </summary>
    public float playerAttackSpeed;
    /// <summary>
    /// 移速加成(动画速度 = 1 + 移速)
    /// </summary>
    public float playerMoveSpeed;

    public PlayerInfo()
    {
        UpdatePlayerProperty();
    }

    /// <summary>
    /// 装备或升级套装后更新玩家属性
    /// </summary>
    public void UpdatePlayerProperty()
    {
        int suitID = PlayerPrefsManager.CurEquipSuit;
        int suitLevel = PlayerPrefsManager.GetSuitLevel(suitID);
        CSV_Equipment equipment = CSVManager.Instance.CSV_EquipmentDic[suitID];

        // The saved level is used directly as an array index, so level 0 reads the first entry of
        // each array.
        playerAttackSpeed = equipment.AttackSpeed[suitLevel];
        playerMoveSpeed = equipment.MoveSpeed[suitLevel];
    }
}
