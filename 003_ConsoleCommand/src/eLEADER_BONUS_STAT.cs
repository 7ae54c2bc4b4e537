/// <summary>
/// The lord's bonus effects read as buff functions (CharBuffManager.GetBuffValueSum), in the
/// hundreds the buff table's functions are numbered in where the files give them as numbers
/// (11200 to 11800 a general's abilities, 16200 the war count, 19000 the medical corps, 21600
/// the build time); each member a value of its own. ALTER_HARVEST raises the altar's yield, in
/// units of 1/10000 (dlg_altar).
/// </summary>
public enum eLEADER_BONUS_STAT
{
	ALTER_HARVEST = 17400,
}
