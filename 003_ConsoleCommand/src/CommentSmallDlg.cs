/// <summary>
/// The small tutorial comment (G_ID.DLG_Caption_Small).
/// </summary>
public class CommentSmallDlg : TutorialCommentDlg
{
}
