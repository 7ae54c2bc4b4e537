/// <summary>
/// The large tutorial comment (G_ID.DLG_Caption_Big).
/// </summary>
public class CommentBigDlg : TutorialCommentDlg
{
}
