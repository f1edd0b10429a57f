using UnityEngine;


namespace SkillIndex
{

	#region - AttackRange -
	// 입력 파라미터
	// type=============Rect 를 설정해주는 함수. 사용자가 원하는 모양과 위치를 설정할 수 있다.

	public class AttackRange
	{
		public enum RangeType
		{
				_1x1,
				_1x3,
				RangeEnd
		}
		
		/// <summary>
		/// Rects are laid out in the (z, x) plane: Rect x is world z and Rect y is world x.
		/// </summary>
		public static Rect[] AttackRange_Search(RangeType type, Vector3 targetPos)
		{
			switch (type)
			{
			case RangeType._1x1:
				Rect[] retVal1 = new Rect[1];
				// A 4x4 square centred on the target: z=10, x=5 gives a corner at (8,3), size 4.
				retVal1[0] = new Rect (targetPos.z - 2, targetPos.x - 2, 4, 4);
				return retVal1;
			case RangeType._1x3:
				Rect[] retVal2 = new Rect[1];
				// Spans 12 along z from the target, but sits on ORIGIN_POSITION.x rather than the
				// target's x.
				retVal2[0] = new Rect (targetPos.z - 2, ConstParameter.ORIGIN_POSITION.x- 2, 12, 4);
				return retVal2;

			default:
				Debug.Log ("Error! No RangeType");
				// RangeEnd and unknown types give null.
				return null;
				
			}
		}
	}
	#endregion ///////////////////////////////////////////////////////////////////////////////////////////

	#region - DamageCount -
	// 입력 파라미터
	// actionTurn=======스킬을 사용한 캐릭터

	// targetObj========스킬에 맞는지 확인하고자 하는 캐릭터

	// range============(_1x1 or _1x3 or _5x5 ....)

	public class DamageCount
	{
		public static bool DamageCounter(GameObject actionturn, GameObject targetObj,Rect [] range ) 
		{
			for (int i = 0; i < range.Length; i ++)
			{
				// The target is tested as (z, x) to match the Rect axes, and a hit in any rect
				// counts.
				if (range [i].Contains (new Vector2 (targetObj.transform.position.z, targetObj.transform.position.x)))
				{

					
					return true;
				}
			}


			return false;
		}

	}
	#endregion ///////////////////////////////////////////////////////////////////////////////////////////
}
