/*
 * Holds the equipment screen's selected suit ID and its pending upgrade cost.
 */
using UnityEngine;

public class EquipmentModel : MVC_Model {

	//想要升級的金額
	public int upgradeCostMoney		 		 = 0;
	
	#region Suit 相關資料
	//CurSuint的ID
	public int curSuitID				     = 1;
	
	#endregion

	protected override void InitiateName ()
	{
		_name = "Equipment";
	}


}
