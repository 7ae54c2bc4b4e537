/// <summary>
/// What a note (NOTE_INFO.byNoteType) tells of; the operators' message is kept once only.
/// </summary>
public enum NOTE_TYPE : byte
{
	OPERATION_MESSAGE = 1,
}
