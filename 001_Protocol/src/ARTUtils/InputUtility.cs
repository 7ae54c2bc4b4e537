/*
 * Casts rays from the main camera through a screen position into the physics scene and reports
 * what was hit. It also checks strings against sets of allowed characters. Each ray helper first
 * checks Camera.main and returns a neutral result when there is no main camera: a zero vector,
 * false with an empty hit, or null.
 */
using System;
using UnityEngine;

namespace ARTUtils
{
	public class InputUtility
	{
		/// <summary>
		/// Uses the current mouse position. Both "no main camera" and "ray hit nothing" return
		/// Vector3.zero, so a real hit at the world origin looks the same as a miss.
		/// </summary>
		public static Vector3 mouseHitPositon()
		{
			if(Camera.main ==null)
				return Vector3.zero; 

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				return hit.point;
			}
			return Vector3.zero;
		}

		/// <summary>
		/// Same as mouseHitPositon, but for any screen position, such as a touch point.
		/// </summary>
		public static Vector3 HitPositon( Vector3 _pos )
		{
			if(Camera.main ==null)
				return Vector3.zero; 
			
			Ray ray = Camera.main.ScreenPointToRay(_pos);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				return hit.point;
			}
			return Vector3.zero;
		}
		
		/// <summary>
		/// With no main camera, hit is set to a default RaycastHit, because an out parameter must
		/// be assigned before returning false.
		/// </summary>
		public static bool Raycast( Vector3 pos , out RaycastHit hit )
		{
			if(Camera.main ==null)
			{
				hit = new RaycastHit();
				return false;
			}

			Ray ray = Camera.main.ScreenPointToRay(pos);
			if(Physics.Raycast( ray , out hit ))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// distance and layerMask go straight to Physics.Raycast, so only colliders on those layers
		/// within that range count.
		/// </summary>
		public static bool Raycast( Vector3 pos , out RaycastHit hit , float distance , int layerMask  )
		{
			if(Camera.main ==null)
			{
				hit = new RaycastHit();
				return false;
			}
			Ray ray = Camera.main.ScreenPointToRay(pos);
			if(Physics.Raycast(ray,out hit, distance, layerMask ))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Unlike the Raycast overloads, a missing main camera gives null rather than an empty
		/// array, so callers must check for both.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 pos , float distance , int layerMask)
		{
			if(Camera.main ==null)
			{
				return null;
			}
			Ray ray = Camera.main.ScreenPointToRay(pos);
			RaycastHit[] hits = Physics.RaycastAll(ray,distance, layerMask);
			return hits;
		}

		/// <summary>
		/// Returns true as soon as a character falls outside every listed range. Characters after
		/// the first NUL are ignored, and an empty string gives false.
		/// </summary>
		public static bool IsFilterCharacters( string strCheckString )
		{ 
			for( int i = 0; i < strCheckString.Length; ++i )
			{
				System.Char code = (System.Char)strCheckString[i];
				if(code == 0x00 ) // 마지막 글자는 0x00 이다.
					break;
				if( code >= 0xac00 && code <=0xd7a3 )
					continue;
				if( code >= 0x21 && code <= 0x7e )
					continue;
				if( code == 0x20 )
					continue;
				else 
					return true;
			}
			return false;
		}
		
		public static bool IsFilterSpecialCharacters( string strCheckString )
		{ 
			for( int i = 0; i < strCheckString.Length; ++i )
			{
				System.Char code = (System.Char)strCheckString[i];
				if(code == 0x00 ) // 마지막 글자는 0x00 이다.
					break;
				if( code >= 0xac00 && code <=0xd7a3 )
					continue;
				if( code >= 0x30 && code <= 0x39 ) 	// Number
					continue;
				if( code >= 0x41 && code <= 0x5A )	// A-Z
					continue;
				if( code >= 0x61 && code <= 0x7A )	// a-z
					continue;
				if( code >= 0x3040 && code <= 0x30FF ) // JP
					continue;
				//chinese
				if( code >= 0x3400 && code <= 0x4E00)	//Row A
					continue;
				if( code >= 0x4E00 && code <= 0x9FD0)
					continue;
				//Row B
				if( code >= 0x20000 && code <= 0x2F9F4)
					continue;
				else 
					return true;
			}
			return false;
		}

		//'_'가능 특수문자 아이디확인
		public static bool IsFilterSpecialID( string strCheckString )
		{ 
			// Allows only ASCII digits, ASCII letters and underscore. "ab_1" gives false, while
			// "a-b" returns true at the '-'.
			for( int i = 0; i < strCheckString.Length; ++i )
			{
				System.Char code = (System.Char)strCheckString[i];
				if(code == 0x00 ) // 마지막 글자는 0x00 이다.
					break;
				if( code >= 0x30 && code <= 0x39 ) 	// Number
					continue;
				if( code >= 0x41 && code <= 0x5A )	// A-Z
					continue;
				if( code >= 0x61 && code <= 0x7A )	// a-z
					continue;
				if( code == 0x005F )	// '_'
					continue;
				else 
					return true;
			}
			return false;
		}
	}
}
