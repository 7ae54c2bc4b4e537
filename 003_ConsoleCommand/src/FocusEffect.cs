/*
 * Shows a single "Fx_Arrow" focus effect, tracked in one static BaseEffect that every method here
 * shares. CreateMainUIFocusEffect finds a form and a named button on it, then hands the button's
 * transform to CreateFocusEffectOnUI; CreateFocusEffect takes any other parent. Each create call
 * first destroys a live earlier effect, so only one arrow made here is tracked at a time.
 * DisableEffect hides and destroys the tracked effect.
 */
using UnityEngine;

public class FocusEffect
{
    /// <summary>
    /// Returns the tracked effect's GameObject, or null when nothing has been created yet.
    /// </summary>
    public static GameObject RecommendChallengeEffectParent
    {
        get
        {
            if (baseEffect == null) return null;
            return baseEffect.GetEffect();
        }
    }

    private static BaseEffect baseEffect;
    
    public static void CreateMainUIFocusEffect(G_ID windowID, string buttonParser, float effectTime = 3.0f)
    {
        Form form = null;

        // The four main HUD dialogs are fetched from Hud_Dlg with their own menu IDs. Any other
        // window ID is looked up in UIMgr with an empty key.
        switch (windowID)
        {
            case G_ID.MAIN_BOTTOM_DLG:
                MainBottom_Dlg bDlg = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
                form = bDlg;
                break;

            case G_ID.MAIN_TOP_DLG:
                MainTop_Dlg tDlg = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
                form = tDlg;
                break;

            case G_ID.MAIN_LEFT_DLG:
                MainLeft_Dlg lDlg = Hud_Dlg.GetMenu<MainLeft_Dlg>(G_ID.MAINLEFT_DLG);
                form = lDlg;
                break;

            case G_ID.MAIN_RIGHT_DLG:
                MainRight_Dlg rDlg = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
                form = rDlg;
                break;

            default:
                form = UIMgr.Instance.Get<Form>(windowID, string.Empty);
                break;
        }

        if (form == null) return;

        UITextButton btn = form.GetControl<UITextButton>(buttonParser);
        
        if (btn == null || btn.gameObject == null) return;

        Vector3 localPos = new Vector3();
        Vector2 size = btn.localSize;

        // The arrow sits 60 units above the button's local origin. It is a child of the button, so
        // it moves with it.
        localPos = new Vector3(0, 60, 0);
        CreateFocusEffectOnUI(btn.gameObject.transform, localPos, effectTime);
    }

    public static void CreateFocusEffect(Transform effectParent, Vector3 effectLocalPos, float effectTime = float.PositiveInfinity)
    {
        // An earlier arrow is destroyed before creating a new one.
        if (baseEffect != null && baseEffect.GetEffect() != null)
        {
            baseEffect.DestroyInstant();
            baseEffect = null;
        }

        string effectPath = "Fx_Arrow";
        BaseEffect temp = BaseEffectManager.GetInstance().CreateUnit(effectParent.gameObject, null, effectPath, effectTime, effectLocalPos);
        temp.SetLocalScale(0.1f, 0.1f, 0.1f);
        // When the created unit has no parent it is not stored, so later calls and DisableEffect
        // do not see it.
        if (temp.mParent == null) return;

        baseEffect = temp;
        baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);
    }

    public static void CreateFocusEffectOnUI(Transform effectParent, Vector3 effectLocalPos, float effectTime = float.PositiveInfinity)
    {
        if (baseEffect != null && baseEffect.GetEffect() != null)
        {
            baseEffect.DestroyInstant();
            baseEffect = null;
        }

        string effectPath = "Fx_Arrow";
        BaseEffect temp = BaseEffectManager.GetInstance().CreateUnit(effectParent.gameObject, null, effectPath, effectTime, effectLocalPos);
        // This differs from CreateFocusEffect only in the z scale and in using the higher effect
        // layer.
        temp.SetLocalScale(0.1f, 0.1f, 10f);
        if (temp.mParent == null) return;

        baseEffect = temp;
        baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_HIGH);
    }

    public static void DisableEffect()
    {
        if (baseEffect == null || baseEffect.GetEffect() == null) return;

        baseEffect.GetEffect().SetActive(false);
        baseEffect.DestroyInstant();
    }
}
