/// <summary>
/// 裝備室的顯示常量
/// </summary>
public static class EquipControllView
{
    /// <summary>
    /// 裝備按鈕的狀態(EquipmentView.EquipBtnStateSet讀取的值)
    /// </summary>
    public static class EquipBtnState
    {
        //已擁有，可以更換
        public const int CHANGE = 0;
        //目前裝備中
        public const int EQUIP = 1;
        //未擁有，隱藏裝備按鈕(顯示購買)
        public const int BUY = 2;
    }
}
