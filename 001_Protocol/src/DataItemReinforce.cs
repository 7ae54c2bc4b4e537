/*
 * Holds one reinforce recipe row: target equipment, time, silver cost, resulting equipment and
 * nine material slots.
 */
using UnityEngine;
using Row = ValtaNix.NDataReader.Row;

public class DataItemReinforce : NrTableData
{
	// ��ȭ ��� ����
	public long 		TargetEquipUnique;									
	
	// ��ȭ�ϴ� �� �ɸ��� �ð�
	public long 		ReinforceTime;										
	
	// ��ȭ�ϴµ� �ʿ��� Silver
	public int 			SilverCost;											
	
	// ��ȭ ��� �κ��丮 ����ũ
	public long 		OutputEquipUnique;									
	
	// ��ȭ�ϴµ� �ʿ��� ��� �۰� ���� ����
	public long[]		NeedMaterialUniques = new long[9];
	public int[]		NeedMaterialCounts = new int[9];

	public DataItemReinforce()
	{
		
	}
	
	public override void SetData(Row row)
	{
		row.GetColumn(0, out this.TargetEquipUnique);
		row.GetColumn(1, out this.ReinforceTime);
		row.GetColumn(2, out this.SilverCost);
		row.GetColumn(3, out this.OutputEquipUnique);

		// Materials follow column 3 as pairs: slot i reads its unique from column 4+2i and its
		// count from 5+2i, so slot 8 uses columns 20 and 21.
		for (int i = 0; i < 9; ++i)
		{
			row.GetColumn(4 + (i * 2), out this.NeedMaterialUniques[i]);
			row.GetColumn(5 + (i * 2), out this.NeedMaterialCounts[i]);
		}

	}
}
