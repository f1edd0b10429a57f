using UnityEngine;

namespace SkillIndex
{

	#region - SkillIndexer -
	// 입력 파라미터
	// _skilltype=======SkillType 을 타입으로 갖는다.
	// SkillType을 입력 하고자 한다면 DataBaseManager->SkillSummaryTable 에서 해당 사항의 인덱스를 참조하여, 
	// extensions IntContainer 에 대입한다.

	// SkillParameter : (string Path , SkillType type)
	public class SkillIndexer
	{
		
		public static object SkillSearch (SkillType _skilltype )
		{

			return SaveSkillSearch (_skilltype );
			
		}

		/// <summary>
		/// SkillEnd is the end marker of the enum and gets no skill, so this returns null and
		/// callers must handle null.
		/// </summary>
		static object SaveSkillSearch(SkillType _skilltype )
		{
			if (_skilltype == SkillType.SkillEnd)
			{
				Debug.Log("no skill "+ _skilltype );


				return null;
			}
			else 
			{
				// The skill folder is the enum name plus a slash, e.g. "Heal/". Constructing the
				// parameter loads both of its tables right away.
				return new SkillParameter ("" + _skilltype.ToString() + "/", _skilltype);
			}
		}
	}
	#endregion ///////////////////////////////////////////////////////////////////////////////////////////
}
