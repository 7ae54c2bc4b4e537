using UnityEngine;

/*
<Blend>
	Animation 단독사용시에는 애니메이션 지정 -> CrossFade를 통해 변환을 시키면 자연스럽게 동작..
	
	AnimationBlendMode 가 Blend일 경우
	AnimationBlendMode 가 Additive일 경우

*/


/// @file       FX_ANI_Blender.cs
/// @description Fot TEST World Ani

public class FX_ANI_Blender : MonoBehaviour 
{
	/// <summary>
	/// First Animation found on this object or its children.
	/// </summary>
	private	Animation		_AnimationComponent;

	private void Start() 
	{
		_AnimationComponent		= GetComponentInChildren<Animation>();
		// PingPong runs clips forward then backward instead of stopping.
		_AnimationComponent.wrapMode		= WrapMode.PingPong;

		// 에니메이션 블랜딩 효과를 강력하게 사용 하기 위해서 2개의 에니메이션을 모두 실행시킨다.
		// ( 별도의 weight(영향력)을 조절해야하는 시즈템을 구축해야 할 경우는 반드시 수정해서 사용해야함 )
		_AnimationComponent.Blend( "loop", 0.5f, 0.1f );
		// Each clip fades to weight 0.5 over 0.1 seconds, so both play at equal strength.
		_AnimationComponent.Blend( "path", 0.5f, 0.1f );


		// Blend가 에니메이션의 Time을 동일하게 설정시켜버림..
		// 반짝인다는 느낌을 줄이기 위해서는 Time이 다른 에니메이션( 같은 에니메이션 포함)을 실행하는 경우에는 랜덤하게 Time 값
		// 을 조절해줘야 함
		_AnimationComponent["path"].normalizedTime	= Random.value ;
	}
}
