using UnityEngine;
using GameMessage;
using ValtaNix;

using GAME;


public class CRENDER_TEXT_INFO
{
	public	Font	cFont;								// 폰트
	public int		i32FontSize;						// 폰트 크기
	public	int		i32LineSpace;						// 라인과 라인 사이 간격
	public	bool	bShadow;							// 그림자 유무
	public Rect		stRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);	// 적용 범위

    /// <summary>
    /// Defaults are size 12, line space 6 and no shadow. cFont stays null and stRect stays zero
    /// until set.
    /// </summary>
    public CRENDER_TEXT_INFO()
    {
        i32FontSize = 12;
        i32LineSpace = 6;
        bShadow = false;
    }
};
