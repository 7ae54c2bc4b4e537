/// <summary>
/// Layers (Layer_N, numbered from 1 as in the other windows' views) of the guild assist list
/// window (DLG_Guild_Assist_Info): the "no matching requests" notice, or the list of requests.
/// </summary>
public enum ETribeDlgShowLayer
{
	LAYER_LIST_EMPTY = 1,
	LAYER_LIST_BODY = 2,
}
