/*
 * Registers one loader per item category: weapon, armor, ride, piece, material, supplies,
 * treasure, box and quest. Each loader sets the XML tag for its table. For every row it creates a
 * new Item_Total_Info, fills it with the Set_ method for its category, and adds it to the shared
 * Item_Total_Manager. All categories therefore end up in one store. None of these constructors
 * clears Item_Total_Manager before rows arrive, so the order and number of loads decide what the
 * store holds.
 */
using ValtaNix;
using static ValtaNix.NDataReader;

public class NrTable_Item_Weapon : NrTableBase
{
	public NrTable_Item_Weapon(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/ITEM_WEAPON";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		// A fresh Item_Total_Info per row keeps rows from sharing state; the category only decides
		// which Set_ method reads the row's columns.
		Item_Total_Info _Item = new Item_Total_Info();
		_Item.Set_Weapon( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Armor : NrTableBase
{
	public NrTable_Item_Armor(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/item_armor";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info _Item = new Item_Total_Info();
		_Item.Set_Armor( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Ride : NrTableBase
{
	public NrTable_Item_Ride(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/item_ride";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info _Item = new Item_Total_Info();
		_Item.Set_Ride( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Piece : NrTableBase
{
	public NrTable_Item_Piece(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/item_piece";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info _Item = new Item_Total_Info();
		_Item.Set_Piece( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Material : NrTableBase
{
	public NrTable_Item_Material(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/ITEM_MATERIAL";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info _Item = new Item_Total_Info();
		_Item.Set_Material( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Supplies : NrTableBase
{
	public NrTable_Item_Supplies(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/ITEM_SUPPLIES";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info _Item = new Item_Total_Info();
		_Item.Set_Supplies( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Treasure : NrTableBase
{
	public NrTable_Item_Treasure(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/item_treasure";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info _Item = new Item_Total_Info();
		// Treasure rows go into the same store. Item_Rank_Manager.Get_Item_Reinforce_Rate applies
		// its treasure option indexing after checking Plugin_Item.Get_Item_Area for the TREASURE
		// area.
		_Item.Set_Treasure( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( _Item );
	}
}

public class NrTable_Item_Box : NrTableBase
{
	public NrTable_Item_Box(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "item/ITEM_BOX";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info item = new Item_Total_Info();
		item.Set_Box( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( item );
	}
}

public class NrTable_Item_Quest : NrTableBase
{
	public NrTable_Item_Quest(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "ITEM_QUEST";
	}

	public override void ParseRowData( Row a_cDateReader )
	{
		Item_Total_Info item = new Item_Total_Info();
		// Quest rows share the store too, so lookups in Item_Total_Manager see them alongside
		// equipment, materials and supplies.
		item.Set_Quest( a_cDateReader );
		Item_Total_Manager.Get_Instance().Add_Value( item );
	}
}
