/// <summary>
/// The tutorial's map of places (G_ID.DLG_Tutorial_Comment_Location_Data): a window of invisible
/// named marks, opened so that a tutorial comment or effect can take the place of the mark its
/// data names (Behavior_TutorialComment, FistMilitary).
/// </summary>
public class TutorialCommentLocationDLG : Form
{
}
