using System;

/// <summary>
/// A value held in a DataContext that reports its own edits, by its key, through onNotifyChanged
/// (BindableList, BindableDic, BindableDropDown).
/// </summary>
public interface IBindNotifyChanged
{
    event Action<string> onNotifyChanged;
}
