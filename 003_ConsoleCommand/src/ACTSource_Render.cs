/*
 * Adapts a Unity Renderer to ACTSource: disabling or activating sets its enabled flag, and a null
 * renderer counts as invalid.
 */
using UnityEngine;

public class ACTSource_Render : ACTSource
{
	private Renderer	mSrcRender	;

	public		ACTSource_Render( Renderer Src )
	{
		this.mSrcRender	=	Src	;
	}

	protected	override 	bool	IsValid()
	{
		return		null	!=	mSrcRender	;
	}

	protected	override	void	Disable()
	{
		mSrcRender.enabled	=	false		;
	}

	protected	override	void	Active()
	{
		mSrcRender.enabled	=	true		;
	}
}
