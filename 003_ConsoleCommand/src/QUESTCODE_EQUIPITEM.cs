/// <summary>
/// Equip-item condition whose check always fails and whose text depends on the sign of the quest
/// parameter. A positive value is an item ID named in key "18", 0 means any equipped item with key
/// "18_0", and a negative value gives an empty string.
/// </summary>
public class QUESTCODE_EQUIPITEM : CQuestCondition
{
	public QUESTCODE_EQUIPITEM() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        // Always false, so this override never reports the condition as met.
        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
        string buftextQuestTitle = System.String.Empty;

        // 특정 아이템을 착용하고 있어야 하는 경우
        if(0L < GetParam()) {
            // 착용 아이템 문구
            string strEquipItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "18");
            
            string title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());

            // 아이템 이름을 넣어준다.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strEquipItem
                                                            , "targetname", new string(title.ToCharArray()));
        }
        // 아무거나 착용만 하고 있으면 되는 경우
        else if(0L == GetParam()) {
            // 착용 아이템 문구
            string strEquipItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "18_0");
            
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strEquipItem);
        }
        else {
            return System.String.Empty;
        }
		return buftextQuestTitle;
	}
}
