/*
 * Builds the base armor stats that belong to a job, loading a profile table and a per-level stat
 * table whose file names come from the JobReference. The constructor stores the job, loads the
 * name and level caps, then reads the stats for level 1. Each level setter reads the table again,
 * replacing any value set by HPScoreCheck or ATKScoreCheck.
 */
using UnityEngine;
using static ConstParameter;
using CharacterStatusParameter;

namespace Equip 
{
	public class DefaultArmorSummaryParameter : ArmorScoreParameter, ArmorProfileParameter, ArmorBaseParameter, DefaultArmorParameter
	{
		/* 変数宣言 */
		int _Max_HP_Level;
		int _Max_ATK_Level;
		
		int _Index;
		
		int _HP;
		int _ATK;
		int _DEF;
		int _SPD;
		int _HP_Cost;
		int _ATK_Cost;
		string _Name = string.Empty;
		string _SpriteName = string.Empty;
		int _HP_Level = 1;
		int _ATK_Level = 1;
		/// <summary>
		/// The constructor replaces this with its argument before any table is read.
		/// </summary>
		JobReference _JobType = JobReference.JobEnd;
		
		public DefaultArmorSummaryParameter(JobReference job)
		{
			_JobType = job;
			ArmorProfileParameterLoad();
			
			ChangeLevelCount();
		}
		public string Name
		{
			get{ return _Name;}
		}
		public int Max_HP_Level
		{
			get{ return _Max_HP_Level;}
		}
		public int Max_ATK_Level
		{
			get{ return _Max_ATK_Level;}
		}
		public int Index
		{
			get{ return _Index;}
		}
		public string SpriteName
		{
			get{ return _SpriteName;}
		}
		public int HP
		{
			get{ return _HP;}
		}
		public int ATK
		{
			get{ return _ATK;}
		}
		public int DEF
		{
			get{ return _DEF;}
		}
		public int SPD
		{
			get{ return _SPD;}
		}		
		public int HP_Cost
		{
			get{ return _HP_Cost;}
		}
		public int ATK_Cost
		{
			get{ return _ATK_Cost;}
		}
		
		public int HP_Level {
			get { return _HP_Level;} 
			set { _HP_Level = value; ChangeLevelCount();  } 
		}
		
		public int ATK_Level {
			get { return _ATK_Level;} 
			set { _ATK_Level = value; ChangeLevelCount();} 
		}
		
		public JobReference JobType {
			get { return _JobType;} 
		}

		
		public void ATKScoreCheck(int RealATK)
		{
			_ATK = RealATK;
		}
		
		public void HPScoreCheck(int RealHP)
		{
			_HP = RealHP;
		}
		
		void ArmorParameterLoad(int index)
		{
			_Index = index;
		}
		void ArmorProfileParameterLoad()
		{
			// The job becomes part of the path through its enum member name, so each table file is
			// named after a JobReference member.
			string PathfileName = LanguageChange.LanguageType + "Armor/DefaultCharacterArmor/" + _JobType + "_profile" ;
			
			TableLoading ArmorProfileData = new TableLoading(PathfileName);
			
			// setting data.
			this._Name = ArmorProfileData.entries[0];
			// Unlike the avatar armor profile, entry 1 here is the HP cap and entry 2 is the ATK
			// cap.
			this._Max_HP_Level = int.Parse(ArmorProfileData.entries[1]);
			this._Max_ATK_Level = int.Parse(ArmorProfileData.entries[2]);
		}
		
		
		/// <summary>
		/// Uses the same six-entries-per-level layout as the avatar armor table: level L reads HP
		/// at (L-1)*6 and HP cost at +4, ATK at +1 and ATK cost at +5, while DEF and SPD always
		/// come from entries 2 and 3.
		/// </summary>
		void ChangeLevelCount()
		{
			string PathFileName = LanguageChange.LanguageType + "Armor/DefaultCharacterArmor/" + _JobType ;
			
			TableLoading ArmorData = new TableLoading(PathFileName);
			
			// setting data.
			this._HP = int.Parse(ArmorData.entries[((HP_Level-1)*6)]);
			this._ATK = int.Parse(ArmorData.entries[((ATK_Level-1)*6)+1]);
			this._DEF = int.Parse(ArmorData.entries[2]);
			this._SPD = int.Parse(ArmorData.entries[3]);
			this._HP_Cost = int.Parse(ArmorData.entries[((HP_Level-1)*6)+4]);
			this._ATK_Cost = int.Parse(ArmorData.entries[((ATK_Level-1)*6)+5]);
			
		}
		
	}
}
