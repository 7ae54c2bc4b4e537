/// <summary>
/// Called when a unit's ordered animation has ended.
/// </summary>
public delegate void AnimateEndFunc();
