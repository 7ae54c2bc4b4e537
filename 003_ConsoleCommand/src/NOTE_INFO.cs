/// <summary>
/// One note (short message) as the server lists it: its id and its kind (NOTE_TYPE).
/// </summary>
public class NOTE_INFO
{
    public long NoteID;
    public byte byNoteType;
}
