/* 
 装備インターフェース
 */
using UnityEngine;
using static ConstParameter;

namespace Equip
{
	public static class Extensions
	{
		/// <summary>
		/// Returns the enum member after src in Enum.GetValues order, wrapping from the last member
		/// to the first; EquipCount uses it as the exclusive upper bound of an id range. A value
		/// not declared in the enum gives index -1, so the result is the first member.
		/// </summary>
		public static T Next<T>(this T src) where T : struct
		{
			if (!typeof(T).IsEnum) 
			{ 
				throw new System.ArgumentException(string.Format("Argumnent {0} is not an Enum", typeof(T).FullName)); 
			}
			
			T[] Arr = (T[])System.Enum.GetValues(src.GetType());
			int j = System.Array.IndexOf<T>(Arr, src) + 1;
			return (Arr.Length==j) ? Arr[0] : Arr[j];            
		}
		/// <summary>
		/// Mirrors Next: stepping back from the first member wraps to the last, and an undeclared
		/// value (index -1, so j = -2) also yields the last member.
		/// </summary>
		public static T Previous<T>(this T src) where T : struct
		{
			if (!typeof(T).IsEnum)
			{ 
				throw new System.ArgumentException(string.Format("Argumnent {0} is not an Enum", typeof(T).FullName)); 
			}
			
			T[] Arr = (T[])System.Enum.GetValues(src.GetType());
			int j = System.Array.IndexOf<T>(Arr, src) - 1;
			return (j < 0) ? Arr[Arr.Length - 1] : Arr[j];             
		}
	}
	
	/// <summary>
	/// While isLockFlag is false, the three display getters return fixed lock text and a lock
	/// sprite instead of the stored values. The setters still store their values, which show once
	/// the flag becomes true.
	/// </summary>
	public struct AbilityStruct
	{
		public bool isLockFlag;
		public int UnlockLevel;
		AbilityTypeEnum _AbilityType;
		public int AbilityLevel;
		int _AbilityValue;
		string _SpriteString;
		string _AbilityName;
		string _AbilityValueString;
		
		public AbilityTypeEnum AbilityType {
			get { return this._AbilityType;} 
			set { _AbilityType = value;}
		}
		public int AbilityValue {
			get { return this._AbilityValue;} 
			set { _AbilityValue = value;}
		}
		
		public string SpriteString
		{
			get { return (isLockFlag) ? _SpriteString : "button_lock04";}
			set { _SpriteString = value;}
		}
		public string AbilityName
		{
			get { return (isLockFlag) ? _AbilityName : "Locked";}
			set { _AbilityName = value;}
		}
		public string AbilityValueString
		{
			get { return (isLockFlag) ? _AbilityValueString : "??";}
			set { _AbilityValueString = value;}
		}
	}
}
