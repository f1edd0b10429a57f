/*
 * Builds a weapon's list of abilities from a text table and keeps their lock flags in step with a
 * level. The constructor reads the main table in rows of three. For each filled row it loads a
 * value table and a profile table to fill one AbilityStruct. CheckNewLevel later rewrites every
 * entry's isLockFlag against a given level and records the highest qualifying entry in
 * AbilitySchedule.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Equip
{
	public class AbilityClass : AbilityProfileTable
	{

	#region - Using Method -
	#endregion ///////////////////////////////////////////////////////////////////////////////////////////


	#region - Contructor -

		// 시작할 때 불러와지는 정적인 스테이터스 - Default입니다.

#region - StaticParameters -
		// 입력 파라미터
		// path==========해당파라미터가 위치한 Text파일입니다.

		public AbilityClass (string path)
		{
			TableLoading tableLoad = new TableLoading (path); // 스테이터스 테이블 받아옴.
			// Rows are three entries (type number, ability level, table name); integer division
			// drops a trailing partial row, and row i always gets UnlockLevel i + 1.
			for (int i = 0; i < tableLoad.entries.Length / 3; i++)
			{
				// An empty name makes no ability but still uses up its unlock level: with rows
				// "3,2,Foo" and "0,1," only level 1 has an ability.
				if (!string.IsNullOrEmpty(tableLoad.entries[i * 3 + 2] ))
				{
					AbilityStruct _newAbility;
					_newAbility = new AbilityStruct();
					_newAbility.isLockFlag = false;
					_newAbility.UnlockLevel = i + 1;

					_newAbility.AbilityType = (AbilityTypeEnum)(int.Parse(tableLoad.entries[i * 3 + 0] ));
					_newAbility.AbilityLevel = int.Parse(tableLoad.entries[i * 3 + 1] );
					string tablePath = LanguageChange.LanguageType + "Weapon/Ability/" + tableLoad.entries[i * 3 + 2] ;
					TableLoading _tableLoad = new TableLoading (tablePath );
					// AbilityLevel is 1-based here, so level 2 reads entries[1] of the value
					// table.
					_newAbility.AbilityValue = int.Parse(_tableLoad.entries[_newAbility.AbilityLevel - 1] );
					// Negative values are shown as percentages: -15 becomes "15%", while 15 stays
					// "15".
					_newAbility.AbilityValueString = (_newAbility.AbilityValue >= 0) ? _newAbility.AbilityValue.ToString() : Mathf.Abs(_newAbility.AbilityValue).ToString() + "%" ;
					TableLoading _newTable = new TableLoading (tablePath + "_profile" );
					_newAbility.AbilityName = _newTable.entries[1] ;
					_newAbility.SpriteString = _newTable.entries[2] ;
					_AbilityList.Add(_newAbility);
				}
			}
		}
		#endregion //////////////////////////////////////////////////////////////////////////////////////

		#endregion ///////////////////////////////////////////////////////////////////////////////////////////


	#region - Field -


		int _AbilityLevel;

		List<AbilityStruct> _AbilityList = new List<  AbilityStruct >();

		AbilityStruct _AbilitySchedule = new AbilityStruct ();

		#endregion ///////////////////////////////////////////////////////////////////////////////////////////


	#region - Property -


		public int AbilityLevel
		{
			get { return _AbilityLevel; }
			set { _AbilityLevel = value; }
		}
		public List<AbilityStruct> AbilityList
		{
			get { return _AbilityList; }
		}

		public AbilityStruct AbilitySchedule
		{
			get { return _AbilitySchedule; }
			set { _AbilitySchedule = value; }
		}


		#endregion ///////////////////////////////////////////////////////////////////////////////////////////

	#region - Public Method -


		public void CheckNewLevel(int estimateLV )
		{
			AbilityStruct[] _abilityArray = new AbilityStruct[AbilityList.Count ] ;
			for (int i = 0; i < AbilityList.Count ; i++ )
			{
				_abilityArray[i] = AbilityList[i] ;
			}
			AbilityList.Clear();
			for (int i = 0; i < _abilityArray.Length; i++ )
			{
				// Entries arrive in ascending UnlockLevel order, because the constructor adds them
				// that way and the sort below keeps it. So AbilitySchedule ends as the highest
				// unlocked entry, and it keeps its old value if none qualify.
				if (estimateLV  >= _abilityArray[i].UnlockLevel )
				{
					_abilityArray[i].isLockFlag = true ;
					AbilitySchedule = _abilityArray[i] ;
				}
				else 
				{
					_abilityArray[i].isLockFlag = false ;
				}
				AbilityList.Add(_abilityArray[i] );
			}

			AbilityList.Sort((mca1,mca2) => mca1.UnlockLevel - mca2.UnlockLevel );
		}

		#endregion //////////////////////////////////////////////////////////////////////////////////////////


	}

}
