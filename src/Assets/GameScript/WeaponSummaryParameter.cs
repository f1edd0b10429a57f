/*
 * Describes one weapon: its stats, profile text, growth level and abilities, all read from text
 * tables under the current language folder. The weapon is identified by an overall index and its
 * WeaponType. Index - Type + 1 gives its number within that type, and every table path uses that
 * number. Setting the estimate experience can raise the estimate level through
 * CheckEstimateLevelUp. Both setters hand the level to the AbilityClass so that ability lock flags
 * follow it.
 */
using UnityEngine;
using System;
using Equip;
namespace Equip
{
	public class WeaponSummaryParameter : AbilityTableParameter, AbilityParameter, WeaponBaseParameter, WeaponProfileParameter, WeaponInterface, WeaponParameter
	{

		#region - StaticParameters -
		// 입력 파라미터
		// path==========해당파라미터가 위치한 Text파일입니다.

		public WeaponSummaryParameter(int index, WeaponType weaponType)
		{
			// This call must come first, because the loads below build their paths from Index and
			// Type. With a type value of 100 and an index of 103, the weapon number is 4.
			WeaponParameterLoad(index, weaponType);
			// The ability list has to exist before anything sets EstimateLevel or EstimateExp,
			// since both setters call into it.
			AbilityParameterLoad(Index - Type + 1);
			WeaponBaseParameterLoad(Index - Type + 1);
			WeaponProfileParameterLoad(Index - Type + 1 );
			// Written straight to the field, so no level-up check or ability refresh happens here.
			_EstimateExp = 0 ;
		}
		AbilityTypeEnum[] _AbilityUpgradeTable = new AbilityTypeEnum[9 ];
		int[] _AbilityUpgradeLevelTable = new int[9];

		
		AbilityClass _AbilitySchedule;


		int _EstimateLevel = 1;
		int _EstimateExp = 0;

		string _Name = string.Empty;
		string _AnimatorPath = string.Empty;
		string _LeftHandEquipPath = string.Empty;
		string _RightHandEquipPath = string.Empty;
		int _MaxLevel = 9;

		DamageCounter.AttributionEnum _Attribute = 0;

		int _Rank;
		int _Index = 0;
		WeaponCombatType _CombatType = WeaponCombatType.Both;
		string _SpriteName = string.Empty;
		string _WeaponNormalAttackPath = string.Empty;


		int _HP=0;
		int _ATK=0;
		int _DEF=0;
		int _SPD=0;
		int _EstimateExpLVUP = 0 ;
		
		int _EquipLevel = 1 ;
		
#region - _Profile - 
#endregion

		int _Type;

		#endregion ///////////////////////////////////////////////////////////////////////////////////////

		#region - Property -
		public AbilityTypeEnum[] AbilityUpgradeTable
		{
			get { return _AbilityUpgradeTable; }
		}

		public int[] AbilityUpgradeLevelTable
		{
			get { return _AbilityUpgradeLevelTable; }
		}

		public AbilityClass AbilitySchedule 
		{
			get { return _AbilitySchedule; }
			set { _AbilitySchedule = value; }
		}

		/// <summary>
		/// Values outside 1 to MaxLevel are ignored without notice. An accepted value rereads the
		/// experience threshold for that level and refreshes the ability flags.
		/// </summary>
		public int EstimateLevel
		{
			get { return _EstimateLevel; }
			set { 
				if (value > 0 && value <= _MaxLevel )
				{
					_EstimateLevel = value;
					UpdateEstimateExpLVUP();
					_AbilitySchedule.CheckNewLevel(_EstimateLevel );
				}
			}
		}

		
		/// <summary>
		/// Every assignment refreshes the ability flags; when the new total reaches the threshold,
		/// CheckEstimateLevelUp runs first and may raise the level.
		/// </summary>
		public int EstimateExp
		{
			get{ return _EstimateExp; }
			set{ 
				_EstimateExp = value;
				if (_EstimateExp >= _EstimateExpLVUP )
				{ CheckEstimateLevelUp (Index - Type + 1); }
				_AbilitySchedule.CheckNewLevel(_EstimateLevel ); }
		}

		public string Name
		{
			get{ return _Name; }
		}

		public string AnimatorPath
		{
			get{ return _AnimatorPath; }
		}

		public string LeftHandEquipPath
		{
			get{ return _LeftHandEquipPath; }
		}

		public string RightHandEquipPath
		{
			get{ return _RightHandEquipPath; }
		}

		public int MaxLevel
		{
			get{ return _MaxLevel; }
		}	
		public DamageCounter.AttributionEnum Attribute
		{
			get{ return _Attribute; }
			set { _Attribute = value ; }
		}
		public int Rank
		{
			get{ return _Rank; }
		}
		public int Index
		{
			get{ return _Index; }
		}
		public WeaponCombatType CombatType
		{
			get{ return _CombatType; }
		}
		public string SpriteName
		{
			get{ return _SpriteName; }
		}

		public string WeaponNormalAttackPath
		{
			get{ return _WeaponNormalAttackPath; }
		}
		
		public int HP
		
		{
			get{ return _HP; }
		}
		public int ATK
		
		{
			get{ return _ATK; }
		}
		public int DEF
		
		{
			get{ return _DEF; }
		}
		public int SPD
		
		{
			get{ return _SPD; }
		}
		public int EstimateExpLVUP
		
		{
			get{ return _EstimateExpLVUP; }
		}
		
		public int EquipLevel
		
		{
			get{ return _EquipLevel; }
			set {_EquipLevel =value; }
		}
		
		public int Type
		{
			get { return _Type; }
		}

		#endregion /////////////////////////////////////////////////////////////////////////////////////

		#region - SubFunctions -
		/////////////////////////////////////////////////

		void WeaponParameterLoad(int index, WeaponType weaponType)
		{
			_Index = index;
			_Type = (int) weaponType ;
			// An index outside the range from Type to weaponType.Next() is only logged, and
			// construction carries on with the given values.
			if (index < (int)weaponType || index > (int)(weaponType.Next()))
			{
				Debug.Log("Error! this is Wrong Equip" + index.ToString());
				Debug.Log("From  "+((int)weaponType).ToString()+"  To  "+((int)(weaponType.Next()) ).ToString() );
			}
		}
		void AbilityParameterLoad(int index )
		{
			string path = LanguageChange.LanguageType+"Weapon/" + ((WeaponType)Type ).ToString() + index.ToString() + "_AbilityParameter";
			AbilitySchedule = new AbilityClass(path ); 
		}
		/// <summary>
		/// Each level is a row of six entries. Columns 1 to 4 give HP, ATK, DEF and SPD from the
		/// EquipLevel row, and column 5 gives the experience needed from the EstimateLevel row.
		/// Both levels are 1 during construction, so the first row is used; at EquipLevel 2, HP
		/// would come from entries[7].
		/// </summary>
		void WeaponBaseParameterLoad(int index )
		{
			string path = LanguageChange.LanguageType+"Weapon/" + ((WeaponType)Type ).ToString() + index.ToString();
			TableLoading tableLoad = new TableLoading(path);
			// 장비 각 수치는 밸런스 상의 이유로 제한된 테이블이 있다. 

			_HP = int.Parse(tableLoad.entries[(EquipLevel - 1) * 6 + 1]);
			_ATK = int.Parse(tableLoad.entries[(EquipLevel - 1) * 6 + 2]);
			_DEF = int.Parse(tableLoad.entries[(EquipLevel - 1) * 6 + 3]);
			_SPD = int.Parse(tableLoad.entries[(EquipLevel - 1) * 6 + 4]);
			
			_EstimateExpLVUP = int.Parse(tableLoad.entries[(EstimateLevel - 1) * 6 + 5]);
			
		}
		
		/// <summary>
		/// Entries 0 to 6 and 8 to 10 are read, and entry 7 is not used. MaxLevel comes from this
		/// table, so the default of 9 is replaced only after the base stats have loaded.
		/// </summary>
		void WeaponProfileParameterLoad(int index)
		{
			string path = LanguageChange.LanguageType+"Weapon/" + ((WeaponType)Type ).ToString() + index.ToString() + "_profile";
			TableLoading tableLoad = new TableLoading(path);
			
			
			_Name = tableLoad.entries[0]; 
			_AnimatorPath = tableLoad.entries[1];
			_LeftHandEquipPath = tableLoad.entries[2]; 
			_RightHandEquipPath = tableLoad.entries[3];
			_MaxLevel = int.Parse(tableLoad.entries[4]);
			_Attribute = (DamageCounter.AttributionEnum)Enum.Parse(typeof(DamageCounter.AttributionEnum), tableLoad.entries[5]);
			_Rank = int.Parse(tableLoad.entries[6]);
			_CombatType = (WeaponCombatType)Enum.Parse(typeof(WeaponCombatType), tableLoad.entries[8]);
			_SpriteName = tableLoad.entries[9];
			_WeaponNormalAttackPath = tableLoad.entries[10];
		}

		/// <summary>
		/// Spends experience one level at a time while it covers the current threshold, stopping at
		/// MaxLevel. For example, at level 1 with a threshold of 100 and 250 experience, the weapon
		/// reaches level 2 with 150 left. The threshold then becomes column 5 of row 2, and the
		/// loop continues if 150 covers it. At MaxLevel nothing happens and experience keeps
		/// growing. The ability flags are refreshed by the caller, not here.
		/// </summary>
		public void CheckEstimateLevelUp(int index)
		{
			if (_EstimateLevel < MaxLevel )
			{
				string path = LanguageChange.LanguageType+"Weapon/" + ((WeaponType)Type ).ToString() + index.ToString() ;
				TableLoading tableLoad = new TableLoading(path );
				
				int _newEstimateLevel = _EstimateLevel;
				
				for (int i = _newEstimateLevel + 1; i <= MaxLevel; i++)
				{
					if (_EstimateExp >= _EstimateExpLVUP)
					{
						_newEstimateLevel = i	;
						_EstimateExp -= _EstimateExpLVUP;
						
						_EstimateExpLVUP =  int.Parse(tableLoad.entries[(i - 1) * 6 + 5]);
					}
					else
					{
						
						break;
					}
					
				}
				_EstimateLevel = _newEstimateLevel;
			}
		}

		/// <summary>
		/// Rereads the threshold for the current estimate level, from the same table as the base
		/// stats.
		/// </summary>
		public void UpdateEstimateExpLVUP ()
		{
			string path = LanguageChange.LanguageType+"Weapon/" + ((WeaponType)Type ).ToString() + (Index - Type +1).ToString() ;// EquipLevel 에 대한 정보가 "아직" 없기 때문.
			TableLoading tableLoad = new TableLoading(path);
			
			_EstimateExpLVUP = int.Parse(tableLoad.entries[(_EstimateLevel - 1) * 6 + 5]);
			
		}

		#endregion //////////////////////////////////////////////////////////////////////////////////////
		
	}
}
