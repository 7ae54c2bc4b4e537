//컨트롤 타입
public enum eUIControlType
{
	/// <summary>
	/// Through e38 the numeric prefix equals the value, e.g. e14_Anchor is 14.
	/// </summary>
	e00_Layer = 0,
	e01_Control,
	e02_Parser,
	e03_LocationX,
	e04_LocationY,
	e05_SizeWidth,
	e06_SizeHeight,
	e07_Style0,
	e08_Style1,
	e09_Style2,
	e10_TextGroupKey,
	e11_Text,
	e12_MultiLine,
	e13_PassWord,
	e14_Anchor,

	e15_ToolbarCount,
	e16_FontSize ,
	e17_FontColor ,
	e18_ToolTipGroupKey,
	e19_ToolTipTextKey,
	e20_BoxCollider ,
	e21_LineSpacing ,
	e22_ObjectData ,
	e23_TextureInverse ,
	e24_ScrollBarUse ,
	e25_FontStyle ,
	e26_ToolbarTextPos ,
	e27_LineHeight ,
	e28_SPOT,
	e29_Group,
	e30_TextFieldEnter,
	e31_Alpha,
	e32_NumberMode,
	e33_OverViewImage,
	e34_AnimationLabelMode,
	e35_AnimationLabelDelayTime,
	e36_AnimationLabelScale,
	e37_ListBoxOrientation,
	e38_ScrollBarPosition,
	/// <summary>
	/// Despite its prefix this is 39, following e38 implicitly, and e_MAX is 40.
	/// </summary>
	e99_,
	e_MAX,
}

//윈도우 타입
public enum eUIWindowType//(수정되면 해당 xml파일 수정요, 거의 수정 하지 마!!)
{
	e0_Window = 0 ,

	e1_SubType ,
	e2_LocationX ,
	e3_LocationY ,
	e4_SizeWidth ,
	e5_SizeHeight ,
	e6_CloseButton ,
	e7_Style ,
	e8_HelpKey,
};

//OS Type
public enum eUIOsType
{
	eWeb		= 0 ,
	eIOS		= 1 ,
	eANDROID	= 2 ,
	eMOBILE     = 3 ,
}
