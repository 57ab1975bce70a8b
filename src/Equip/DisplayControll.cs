/*
 * Shows the equipment room's model with only the chosen suit visible; its children are named by
 * suit id.
 */
using UnityEngine;

namespace Equip
{
    /// <summary>
    /// 裝備室的模型展示：只顯示選擇的套裝(子物件以套裝ID命名)
    /// </summary>
    public class DisplayControll : MonoBehaviour
    {
        //顯示套裝模型
        public void modelShow(int suitID)
        {
            gameObject.SetActiveRecursively(true);

            foreach (int id in CSVManager.Instance.CSV_EquipmentDic.Keys)
            {
                // For example, suitID 3 leaves only child "3" turned on.
                transform.Find(id.ToString()).gameObject.SetActiveRecursively(id == suitID);
            }
        }
    }
}
