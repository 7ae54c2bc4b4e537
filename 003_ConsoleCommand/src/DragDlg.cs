using UnityEngine;
using UnityForms;

#if !ENABLE_DEBUGLINE
// 드래그 UI에 그려짐.
public class DragDlg : EzForm
{
	public Box _box;

	public override void InitializeComponent() 
	{
		WindowID = 123;
		SetLocation(600, 600);
		SetSize(60, 60);
		Draggable = false;
	}
}
#endif
