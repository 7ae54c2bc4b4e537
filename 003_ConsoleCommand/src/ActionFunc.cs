/// <summary>
/// Called when an animation event of an attack fires (the hit frame).
/// </summary>
public delegate void ActionFunc(E_ANI_EVENT _Type, string _EffectDefineKey);
