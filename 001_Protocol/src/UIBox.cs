/// <summary>
/// A UITextButton whose collider is disabled after base initialization, so input raycasts cannot
/// hit it.
/// </summary>
public class UIBox : UITextButton {

    protected override void OnInit()
    {
        base.OnInit();

        btn_Collider.enabled = false;
    }
}
