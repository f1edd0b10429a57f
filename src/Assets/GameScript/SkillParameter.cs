/*
 * Holds one skill's data and starts its effect in battle. The constructor loads a profile table
 * and a per-level status table, both located through SkillPathOperation from the skill's path, and
 * setting SkillLevel reloads the status values. SkillEffect sorts the skill type into an attack,
 * heal or turn-pass routine. Each routine builds a TargetStruct array of targets, status and
 * power, passes it with this object to SkillPathOperation.SkillStart, and then updates the shared
 * ChainRate.ChainCounter. AddBuffComponent is a static helper that applies a buff table's value
 * and duration to the targets in a ParticleStruct.
 */
using UnityEngine;

namespace SkillIndex
{
	public class SkillParameter : SkillBaseParameter, SkillProfileParameter, SkillActionParameter, SelectSkill
	{
		#region - Level Field -
		int _SkillLevel = 1; // Default
		float _SkillSPD; // Level by SPD
		int _Power = 1;
		string _PowerString = string.Empty ;
		int _SkillAP; // Level by Ability
		string _SkillAPString = string.Empty ;
		int _SkillBookCost; // Level by SkillBookCost
		int _LevelUpCost ;
		int _BuffLevel ; 
		int _MaxLevel ;
		#endregion

		#region - Profile Field -
		ValueBase _valueBase ;
		string _Name = string.Empty;
		string _Profile = string.Empty;
		string _ProfileColor = "FFFFFF" ;
		string _SkillEffectIconString = string.Empty ;

		string _SkillLevelUpProfileString = string.Empty;
		TargetType _targetType = TargetType.TargetTypeEnd;
		string _targetTypeString = string.Empty;
		string _targetTypeColor = "FFFFFF" ;
		BuffIndex.BuffType _BuffType = BuffIndex.BuffType.BuffTypeEnd;
		DamageCounter.AttributionEnum _Attribute = DamageCounter.AttributionEnum.AttributionEnumEnd ;
		string _AttributeString = string.Empty;
		string _AttributeColor = "FFFFFF";
		#endregion
		#region - Action Field - 
		string _SkillAction = string.Empty ;
		string SkillPath = string.Empty;
  
		float _SkillParticleStartTime ;
		float _SkillParticleOverTime  ;
		#endregion

		SkillType _Type = 0 ;

		int _FromTargetAggro ;
		int _ToTargetAggro ;

		/// <summary>
		/// The first status read uses the default level 1, so a new skill always starts from the
		/// first row of the status table.
		/// </summary>
		public SkillParameter (string Path ,SkillType type )
		{
			_Type = type ;
			SkillPath = Path ;
			ProfileLoad ( );
			ChangeLevelCount();
		}


		#region - LevelCountFunction -
		public int SkillLevel {
			get {
				return _SkillLevel;
			}
			// Every assignment reloads the status table, even when the level is unchanged. The
			// value must be at least 1 and within the table's rows, or the indexing fails.
			set {
				_SkillLevel = value ;
				ChangeLevelCount();
			}
		}
		/// <summary>
		/// Each level is a row of seven entries; columns 1, 2, 4, 5 and 6 are read, and 0 and 3 are
		/// skipped. At level 3 the row starts at 14, so Power comes from entries[15], AP from 16,
		/// book cost from 18, level-up cost from 19 and buff level from 20.
		/// </summary>
		public void ChangeLevelCount()
		{
			string path = SkillPathOperation.SearchStatusPath(SkillPath) ;
			TableLoading tableLoad = new TableLoading (path );
			// skill_level,skill_power,skill_delay,skill_cooldown,book_cost,level_up_cost,
			_Power = int.Parse (tableLoad.entries [(_SkillLevel - 1) * 7 + 1]);
			_SkillAP = int.Parse (tableLoad.entries [(_SkillLevel - 1) * 7 + 2]);

			_SkillBookCost = int.Parse (tableLoad.entries [(_SkillLevel - 1) * 7 + 4]);
			_LevelUpCost = int.Parse (tableLoad.entries [(_SkillLevel - 1) * 7 + 5]);
			_BuffLevel = int.Parse( tableLoad.entries [(_SkillLevel - 1) * 7 + 6]);
		}

		public int Power
		{
			get{ return _Power;}
		}
		/// <summary>
		/// Positive power is shown as a number and negative power as its absolute value with "%",
		/// so -20 gives "20%". Zero gives an empty string.
		/// </summary>
		public string PowerString
		{
			get{ 
				if (Power > 0 )
					return _Power.ToString() ;
				else if (Power < 0 )
					return Mathf.Abs(_Power ).ToString()+"%" ;
				else return string .Empty;

			}
		}

		public float SkillSPD
		{
			get { return _SkillSPD; }
		}

		/// <summary>
		/// For TurnPass the getter returns the raw table value and assignments are ignored. For
		/// every other type the getter passes the stored value through ChainRate.CountChainAP, and
		/// the setter stores the value as given.
		/// </summary>
		public int SkillAP
		{	
			get { return (_Type == SkillType.TurnPass) ? _SkillAP : ChainRate.CountChainAP(_SkillAP); }
			set { _SkillAP = (_Type == SkillType.TurnPass) ? _SkillAP : value; }// 연계턴수는 체인 스킬만 적용된다
		}
		/// <summary>
		/// Built from the raw stored AP, not from the chain-adjusted SkillAP.
		/// </summary>
		public string SkillAPString
		{
			get{ return _SkillAPString +"      " +_SkillAP.ToString() +"  AP"; }
		}
		
		public int SkillBookCost
		{      get { return _SkillBookCost; }      }

		public int LevelUpCost
		{      get { return _LevelUpCost; }      }

		public int BuffLevel
		{
			get{ return _BuffLevel ; }
		}

		#endregion

		#region - ProfileFunction -
		/// <summary>
		/// Reads sixteen entries in fixed positions. The enum columns 6, 7, 10 and 11 must hold
		/// exact member names, since System.Enum.Parse throws on any other text. Columns 3, 14 and
		/// 15 must be integers.
		/// </summary>
		void ProfileLoad (  )
		{
			string path = SkillPathOperation.SearchProfilePath(SkillPath);
			TableLoading tableLoad = new TableLoading(path);
			// name,profile,profile_color,max_level,target_type_String,target_type_Color,target_type,debuff_type,attribute_String,attribute_Color,attribute_type,
			// skill_effect_icon,skill_levelup_profile_String,book_cost,level_up_cost,

			_Name = tableLoad.entries[0]; 
			_Profile = tableLoad.entries[1];
			_ProfileColor = tableLoad.entries[2];
			_MaxLevel = int.Parse(tableLoad.entries[3]);

			_targetTypeString = tableLoad.entries[4];
			_targetTypeColor = tableLoad.entries[5];
			_targetType = (TargetType)System.Enum.Parse(typeof(TargetType), tableLoad.entries[6]);
			
			_BuffType = (BuffIndex.BuffType)System.Enum.Parse(typeof(BuffIndex.BuffType), tableLoad.entries[7]);

			_AttributeString = tableLoad.entries[8];
			_AttributeColor = tableLoad.entries[9];
			_Attribute = (DamageCounter.AttributionEnum)System.Enum.Parse(typeof(DamageCounter.AttributionEnum), tableLoad.entries[10]);
			// Column 11 becomes the ValueBase that AttackSkill and HealSkill pass on to their
			// damage and heal calculations.
			_valueBase = (ValueBase)System.Enum.Parse(typeof(ValueBase), tableLoad.entries[11]);


			_SkillLevelUpProfileString = tableLoad.entries[12];

			_SkillAPString = tableLoad.entries[13];


			_FromTargetAggro =int.Parse( tableLoad.entries[14]);
			_ToTargetAggro = int.Parse( tableLoad.entries[15]);
		}
		public string Name
		{
			get{ return _Name; }
		}
		public string Profile
		{
			get{ return _Profile; }
		}
		public string ProfileColor
		{
			get{ return _ProfileColor; }
		}
		public string SkillEffectIconString
		{
			get{ return _SkillEffectIconString; }
		}
		public int MaxLevel
		{
			get{ return _MaxLevel; }

		}
		/// <summary>
		/// Appends the current level's level-up cost, so the text changes whenever SkillLevel does.
		/// </summary>
		public string SkillLevelUpProfileString
		{
			get{ return _SkillLevelUpProfileString +"        " +_LevelUpCost.ToString()+"  SP" ; }
		}
		public TargetType targetType
		{
			get{ return _targetType; }
		}
		public string targetTypeString
		{
			get{ return _targetTypeString; }
		}
		public string targetTypeColor
		{
			get{ return _targetTypeColor; }
		}
		public BuffIndex.BuffType BuffType
		{
			get{ return _BuffType; }
		}
		public DamageCounter.AttributionEnum Attribute
		{
			get{ return _Attribute; }
		}
		public string AttributeString
		{
			get{ return _AttributeString; }
		}
		public string AttributeColor
		{
			get{ return _AttributeColor; }
		}

		public ValueBase valueBase
		{
			get{ return _valueBase; }
		}
		#endregion

		#region - ActionFunction -
		public string SkillAction
		{
			get{ return _SkillAction; }
			set
			{ _SkillAction = value; }
		}

		public float SkillParticleStartTime
		{      get { return _SkillParticleStartTime; }
			set{ _SkillParticleStartTime = value; }
		}

		public float SkillParticleOverTime
		{      get { return _SkillParticleOverTime; }
			set{ _SkillParticleOverTime = value; }
		}

		#endregion // - ActionFunction -
		/// <summary>
		/// The numeric SkillType value; IconString uses the member name instead.
		/// </summary>
		public int ID
		{
			get{ return (int)_Type; }
		}
		public SkillType Type
		{
			get{ return _Type; }
		}
		public string IconString
		{
			get{ return _Type.ToString(); }
		}
		
		public int FromTargetAggro
		{
			get{ return _FromTargetAggro; }
		}
		public int ToTargetAggro
		{
			get{ return _ToTargetAggro; }
		}

		public void SkillEffect (GameObject attacker, GameObject defender)
		{
			// Each listed type goes to one of three routines. A type not listed is only logged and
			// starts no skill, but the chain counter below is still updated.
			switch (_Type)
			{   // 스킬 타입에 따라서, 다르고.....

			#region - SkillIndex -
				#region [ Skill ] 0 - 99

			case SkillType.TurnPass:// 0
				TurnPass(attacker,defender ) ;
				break;
			case SkillType.NormalAttack: // 1
			case SkillType.PowerBlow: // 2
				AttackSkill (attacker, defender);
				break;
			case SkillType.FirstAid: //3
			case SkillType.Warcry: //4
				HealSkill (attacker, defender) ;
				break;
			case SkillType.PoisonArrow: //5
				AttackSkill (attacker, defender);
				break;
			case SkillType.Purify: // 6
			case SkillType.WillPower: // 7 
				HealSkill (attacker, defender) ;
				break;
			case SkillType.WhirlwindSlash: // 8
			case SkillType.PowerAttack: // 9
			case SkillType.PowerBurst: // 10
				AttackSkill (attacker, defender); 
				break;
			case SkillType.Heal: // 11
			case SkillType.SmoothWind: // 12
				HealSkill (attacker, defender);
				break;
			case SkillType.DeadlyDance: // 13
			case SkillType.DeathSpiral: // 14
			case SkillType.Disarm: // 15
			case SkillType.FatigueStrike: // 16
				AttackSkill (attacker, defender);
				break;
			case SkillType.DieHard: // 17
			case SkillType.LastStand: // 18
			case SkillType.MoraleUP: // 19
				HealSkill (attacker, defender);
				break;
			case SkillType.PowerShot: // 20
			case SkillType.PenetratingShot: // 21
			case SkillType.RangeShot: // 22
			case SkillType.FireBolt:
			case SkillType.FireBall:
			case SkillType.Lightning:
			case SkillType.Thunder:
			case SkillType.StoneBolt:
			case SkillType.RockStrike:
			case SkillType.WaterBolt:
			case SkillType.WaterBlast:
			case SkillType.PoisonBlade:
			case SkillType.PoisonSmoke: 
				AttackSkill (attacker, defender);
				break;
			case SkillType.Slow:
				AttackSkill (attacker, defender);
				break;
			case SkillType.Recall: 
				HealSkill(attacker, defender);
				break;
			case SkillType.WindShield:
			case SkillType.Elementation:
			case SkillType.ElementPower:
				HealSkill (attacker, defender);
				break;

			case SkillType.Paralyze:
			case SkillType.SoftWorld:
			case SkillType.Taunt:
			case SkillType.Bash:
			case SkillType.Smash:
			case SkillType.WeaponBreak:
			case SkillType.ShieldBreak:
			case SkillType.SniperShot:
			case SkillType.BreakShot:
			case SkillType.WideShot:
				AttackSkill (attacker, defender); break;
			case SkillType.Medic:
				HealSkill (attacker, defender); break;
				
			case SkillType.PoisonStrike:
			case SkillType.FireBreath:
			case SkillType.HurricaneBreath:
			case SkillType.VenomBreath:
			case SkillType.FreezeBreath:
			case SkillType.BoneCrasher:
			case SkillType.FireThrower:
			case SkillType.AttributionConvert:
			case SkillType.SelfDetonation:
			case SkillType.PoisonBurst:
			case SkillType.ShieldBash:
			case SkillType.Cleaner:
			case SkillType.FireBomb:
			case SkillType.FireBlast:
			case SkillType.ChemicalChange:
			case SkillType.Chemistry:
				
				AttackSkill (attacker, defender); 
				break;
			case SkillType.PoisonImmunity: 
				HealSkill (attacker, defender);
				break;
			case SkillType.Smite:
			case SkillType.HolyMark:
			case SkillType.Dispel:
				AttackSkill (attacker, defender);
				break;
				
			case SkillType.Forgiveness:
			case SkillType.Sanctuary:
				HealSkill (attacker, defender);
				break;
			
			case SkillType.FireArrow:
			case SkillType.FireStorm:
			case SkillType.LightningBolt:
			case SkillType.ThunderStorm:
			case SkillType.EarthBurst:
			case SkillType.EarthBlast:
			case SkillType.WaterArrow:
			case SkillType.WaterStream:
			case SkillType.Drain:
			case SkillType.Weak:
				AttackSkill(attacker, defender );
				break;
			case SkillType.DMGBarrier:
			case SkillType.Berserk:
				HealSkill (attacker, defender) ;
				break;
			case SkillType.ShasowSew:
			case SkillType.PenetratingHit:
			case SkillType.PoisonShot:
				AttackSkill (attacker,defender );
				break;
			case SkillType.Fury:
				HealSkill (attacker, defender );
				break;
			case SkillType.Slash:
			case SkillType.HeavyClaw:
			case SkillType.PowerArrow:
			case SkillType.NutCracker:
			case SkillType.HolyLight:
			case SkillType.DarkForce:
			case SkillType.Punisher:
            case SkillType.ShadowBlade:
            case SkillType.Backstab:
                AttackSkill(attacker, defender);
                break;
            case SkillType.Stealth:
            case SkillType.SmokeBomb:
                HealSkill(attacker, defender);
                break;
            case SkillType.BuildUp:
                HealSkill(attacker, defender);
                break;
			case SkillType.Blink:
			case SkillType.Thrust:
			case SkillType.NoMercy:
			case SkillType.LifeDrain:
				AttackSkill(attacker, defender);
				break;
			case SkillType.SurvivalInstinct:
				HealSkill(attacker, defender);
				break;
			case SkillType.Vulnerability:
				AttackSkill(attacker, defender);
				break;


				#endregion
			#endregion
			
			default:
				Debug.Log(_Type);
				break;
			}

			// Only skills from objects tagged "SideA" extend the chain, and TurnPass neither
			// extends nor resets it. A skill from an object with any other tag resets the counter
			// to 0.
			if (attacker.tag == "SideA") 
			{
				if( _Type != SkillType.TurnPass )ChainRate.ChainCounter ++;
			}
			else ChainRate.ChainCounter = 0 ;
			
		}
		
		/// <summary>
		/// For the two multiple-target types, every active object carrying the defender's tag is
		/// hit; otherwise only the defender is. Each target gets its own attribute relation, worked
		/// out from the attacker's BaseStatus.SkillSchadule, and its own damage from Power and
		/// valueBase.
		/// </summary>
		void AttackSkill (GameObject attacker, GameObject defender)
		{
			GameObject[] target;
			if (targetType == TargetType.EnemyMultyple || targetType == TargetType.PlayerMultyple)
			{
				target = GameObject.FindGameObjectsWithTag (defender.tag);
			}
			else
			{
				target = new GameObject[1];
				target[0] = defender;
			}

			ParticleOperation.TargetStruct[] targetStruct = new ParticleOperation.TargetStruct[target.Length];
			for (int i = 0; i < targetStruct.Length; i ++)
			{ 
				targetStruct[i].toTarget = target[i];
				DamageCounter.DamageUpOrDown status = DamageCounter.AttributionCheck.WeakOrResistRelation(attacker, attacker.GetComponent<BaseStatus>().SkillSchadule, target[i]);
				targetStruct[i].status = status;
				
				targetStruct[i].skillPower = DamageCounter.AttributionCheck.CountDefaultDamage(attacker, target[i], status, Power , valueBase);   
			}
			
			// Every routine hands this object to SkillStart, so the skill's current level values
			// and profile fields travel with the targets.
			SkillPathOperation.SkillStart(this,attacker,targetStruct );
		}
		
		
		/// <summary>
		/// Targets come from the attacker's own side. For multiple-target types that is every
		/// active object with the attacker's tag; for single-target types it is the attacker's
		/// BaseStatus.AttackTarget, not the defender argument.
		/// </summary>
		void HealSkill (GameObject attacker, GameObject defender)
		{
			GameObject[] target;
			if (targetType == TargetType.EnemyMultyple || targetType == TargetType.PlayerMultyple)
			{
				target = GameObject.FindGameObjectsWithTag (attacker.tag);
			}
			else
			{
				target = new GameObject[1];
				target[0] = attacker.GetComponent<BaseStatus>().AttackTarget;
			}
			
			ParticleOperation.TargetStruct[] targetStruct = new ParticleOperation.TargetStruct[target.Length];
			for (int i = 0; i < targetStruct.Length; i ++)
			{ 
				targetStruct[i].toTarget = target[i];
				// Heals carry no attribute effect, and each target gets the value from the same
				// Power, attacker and valueBase.
				targetStruct[i].status = DamageCounter.DamageUpOrDown.None;
				targetStruct[i].skillPower = SkillPathOperation.CountHealValue(Power,  attacker , valueBase);
			}
			
			SkillPathOperation.SkillStart(this,attacker,targetStruct);	
		}

		/// <summary>
		/// Starts the skill on the attacker alone, with zero power and no attribute effect; the
		/// defender argument is not used.
		/// </summary>
		void TurnPass (GameObject attacker, GameObject defender)
		{
			
			ParticleOperation.TargetStruct[] targetStruct = new ParticleOperation.TargetStruct[1]; 
				targetStruct[0].toTarget = attacker;
				targetStruct[0].skillPower = 0;
				targetStruct[0].status = DamageCounter.DamageUpOrDown.None;
			
				
		
			SkillPathOperation.SkillStart(this, attacker,targetStruct); 
		}
     
		/// <summary>
		/// Applies nothing when buffType is None or BuffTypeEnd. The buff table has five entries
		/// per level, with the value in column 2 and the duration in column 3; at buffLevel 2 these
		/// are entries[7] and entries[8].
		/// </summary>
		public static void AddBuffComponent(ParticleOperation.ParticleStruct particleStruct )
		{
			if ( particleStruct.buffType != BuffIndex.BuffType.None && particleStruct.buffType != BuffIndex.BuffType.BuffTypeEnd) // buff skill and not mass_attack
			{
				string path = LanguageChange.LanguageType+"Buff/" + particleStruct.buffType.ToString() + "Buff";
				TableLoading tableLoad = new TableLoading(path);
				int value = int.Parse(tableLoad.entries[(particleStruct.buffLevel - 1) * 5 + 2]);
				int buffPeriod = int.Parse(tableLoad.entries[(particleStruct.buffLevel - 1) * 5 + 3]);
				
				for( int i = 0; i < particleStruct.allTarget.Length; i++)
				{
					// A target whose DebuffImmunityFlag is set receives no buff of any type.
					if(!particleStruct.allTarget[i].toTarget.GetComponent<BaseStatus>().BuffStatus.DebuffImmunityFlag)
					{
						int turn = buffPeriod;
						// A target whose GameObject name matches the caster's gets one extra turn,
						// so a 3-turn buff lasts 4 turns on the caster.
						if(particleStruct.fromTarget.name == particleStruct.allTarget[i].toTarget.name)
						{
							turn = (buffPeriod + 1);
						}
						BuffIndex.BuffAmount.AmountBuff(turn, value, particleStruct.buffType, particleStruct.fromTarget, particleStruct.allTarget[i].toTarget);
						
					}
				}
			}
		}

		~SkillParameter ()
		{
		}
	}

}
