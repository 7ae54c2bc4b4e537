namespace UnityForms
{
    /// <summary>
    /// What an AnimationLabel plays: its text or its image slides in from one side, or shrinks in
    /// from a stamp scale; eFINISH marks the end of a run and eNULL no animation.
    /// </summary>
    public enum eLabelAnimationMode
    {
        eNULL = 0,
        eFLOW_LEFT,
        eFLOW_RIGHT,
        eSTAMP,
        eFLOW_LEFT_TEXTURE,
        eFLOW_RIGHT_TEXTURE,
        eSTAMP_TEXTURE,
        eFINISH,
    }
}
