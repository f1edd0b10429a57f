/*
 * Builds a fresh copy of the override controller at path and layers job-specific clips onto it.
 * Eight emotion clips come from the job's base controller. Outside battle, story and the
 * Introduction level, StandBy comes from the job's battle-base controller. Working on copies keeps
 * edits off the assets loaded from Resources.
 */
using UnityEngine;

public static class AnimatorPathOperation {

	public static RuntimeAnimatorController getWeaponAnimator (string path, ConstParameter.JobReference job)
	{
		// Rows have three entries per job: column 1 names the base controller and column 2 the
		// battle-base one, e.g. job value 2 reads entries 7 and 8.
		TableLoading _Table = new TableLoading (LanguageChange.LanguageType + "GUI/DefaultCharacter/CharacterAnimator");


		AnimatorOverrideController _Animator = Resources.Load (path.Trim ()) as AnimatorOverrideController;
		
		if (_Animator == null) {
			Debug.Log ("error! no animator     " + path);
			return null;
		}
		
		AnimatorOverrideController _instance = Object.Instantiate(_Animator) as AnimatorOverrideController;


		AnimatorOverrideController _AnimatorBase = Resources.Load (_Table.entries [((int)job * 3) + 1]) as AnimatorOverrideController;
		// A missing base controller is skipped, leaving those clips as they are in the copy made
		// from path.
		if (_AnimatorBase != null)
		{
			AnimatorOverrideController _animBaseInstance = Object.Instantiate(_AnimatorBase) as AnimatorOverrideController;
			
			_instance["Agree"] = _animBaseInstance["Agree"];
			_instance["Angry"] = _animBaseInstance["Angry"];
			_instance["Disagree"] = _animBaseInstance["Disagree"];
			_instance["EmotionStandBy"] = _animBaseInstance["EmotionStandBy"];
			_instance["RiseHand"] = _animBaseInstance["RiseHand"];
			_instance["Sad"] = _animBaseInstance["Sad"];
			_instance["Surprise"] = _animBaseInstance["Surprise"];
			_instance["Talk"] = _animBaseInstance["Talk"];
		}

		if (!ActionTurn.isBattleSceneFlag && !ActionTurn.isStorySceneFlag && Application.loadedLevelName != "Introduction")
		{
			AnimatorOverrideController _AnimatorBaseBattle = Resources.Load (_Table.entries [((int)job * 3) + 2]) as AnimatorOverrideController;
			if(_AnimatorBaseBattle != null)
			{
				AnimatorOverrideController _animBaseBattleInstance = Object.Instantiate(_AnimatorBaseBattle) as AnimatorOverrideController;
				_instance["StandBy"] = _animBaseBattleInstance["StandBy"];
				
			}
		}
	
		return _instance;
	}
}
