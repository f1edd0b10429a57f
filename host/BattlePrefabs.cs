// The battle's prefabs: the characters' HUD, the HUD display and camera, the queue icon and route sprite,
// the skill particles with their Step scripts (so that each action ends), the buff and room event particles. Art is blank.
// Job/<name> characters are the town's models (JobModel, host/NewMenuInfoTeam.cs): BaseStatus adds the rest in battle.
using System;
using UnityEngine;

public static partial class Prefabs
{
	static partial void BattlePrefab(string path, ref GameObject prefab)
	{
		string name = path.Substring(path.LastIndexOf('/') + 1);
		if (path == "Job/HUD") prefab = JobHud();
		else if (path == "Prefabs/HUDDisplay") prefab = HudDisplay();
		else if (path == "Prefabs/HUDCamera") prefab = Scenes.BattleHudCamera(null);
		else if (path == "Prefabs/Emotion") { prefab = new GameObject("Emotion"); prefab.AddComponent<UIFollowTarget>(); prefab.AddComponent<UISprite>(); }
		else if (path == "NGUI/Prefab/SpritePrefab") { prefab = new GameObject("SpritePrefab"); prefab.AddComponent<UISprite>(); }
		else if (path == "NGUI/Prefab/PriorityPrefab") prefab = PriorityIcon();
		else if (path == "Particle/Formal/Status/SkillGlow" || path == "Particle/Formal/Status/Target") { prefab = new GameObject(name); prefab.AddComponent<ParticleSystem>(); }
		else if (path == "Particle/Formal/Emo_Surprising/Emo_Surprising") prefab = Particle(name, 1.5f);	// the "!" of a surprise room
		else if (path.StartsWith("Particle/Formal/RoomEvent/")) { prefab = new GameObject(name); prefab.AddComponent<ParticleSystem>(); prefab.tag = "RoomEvent"; }
		else if (path.StartsWith("Particle/ParticleScript/BattleSkill/") && Enum.IsDefined(typeof(SkillIndex.SkillType), name)) prefab = BattleSkill(name);
		else if (path.StartsWith("Particle/ParticleScript/Buff/") && Enum.IsDefined(typeof(BuffIndex.BuffType), name)) prefab = BuffParticle(name);
	}

	// Instantiated as each character's "HUD" child: the nodes HUD_Object_Transform and the buff particles use.
	static GameObject JobHud()
	{
		GameObject go = new GameObject("HUD");
		foreach (string node in new[] { "HP", "DamageDisplay", "Status", "ParticleNode" }) Scenes.Obj(node, go.transform);
		return go;
	}

	// HUD_Reference.HUDDisplay: a character's HP text, buff icons, element and damage text, following it.
	static GameObject HudDisplay()
	{
		GameObject go = new GameObject("HUDDisplay");
		go.AddComponent<UIFollowTarget>();
		go.AddComponent<HUD_CharacterStatus>();
		foreach (string icon in new[] { "PowerBuffSprite", "PoisonBuffSprite", "StunBuffSprite" })
			Scenes.Obj(icon, Scenes.BattleNode(go.transform, "Buff")).AddComponent<UISprite>();
		Scenes.Obj("ParticleNode", go.transform);
		Scenes.Label("HP_Text", go.transform, "");
		Scenes.Obj("Attribute", go.transform).AddComponent<UISprite>();
		GameObject text = Scenes.Obj("DamageText", go.transform);
		text.AddComponent<HUDText>();
		text.AddComponent<DamageTextEffect>();
		text.AddComponent<DamageTextTarget>();
		return go;
	}

	// A unit's place in the turn queue (PriorityPanelDisplay moves it with its tweens).
	static GameObject PriorityIcon()
	{
		GameObject go = new GameObject("PriorityPrefab");
		go.AddComponent<TweenPosition>().enabled = false;
		go.AddComponent<TweenScale>().enabled = false;
		Scenes.Obj("TargetSprite", go.transform).AddComponent<UISprite>();
		Scenes.Obj("Sprite", go.transform).AddComponent<UISprite>();
		return go;
	}

	// A skill's particle script: casting on the caster, a step toward the target and back, then the hit, whose
	// ExplosionParticle deals the HP change at DamageShowTime and ends the action when it goes (1.5 s in all).
	// TurnPass only has the (empty) hit.
	static GameObject BattleSkill(string skill)
	{
		GameObject go = new GameObject(skill);
		bool pass = skill == SkillIndex.SkillType.TurnPass.ToString();
		if (!pass) {
			Step1Casting cast = go.AddComponent<Step1Casting>();
			Particles(cast, "Particle/Formal/Casting/" + skill, StepBase.NodePos.BodyRoot, 0f, 0.5f);
			Step2Moving move = go.AddComponent<Step2Moving>();
			move.Curve = new AnimationCurve();
			move.targetRelativeFlag = move.isBackFlag = true;
			move.toTargetPosSideA = new Vector3(0f, 0f, -3f);
			move.toTargetPosSideB = new Vector3(0f, 0f, 3f);
			move.moveStartTime = 0.2f;
			move.moveOverTime = 0.3f;
			Particles(move, "Particle/Formal/Moving/" + skill, StepBase.NodePos.BodyRoot, 0.2f, 0.3f);
		}
		Step3Explosion hit = go.AddComponent<Step3Explosion>();
		Particles(hit, "Particle/Formal/Explosion/" + skill, StepBase.NodePos.WorldMatrix, pass ? 0f : 0.5f, pass ? 0.3f : 1f);
		hit.DamageShowTime = new[] { pass ? 0f : 0.2f };
		hit.DamagePercent = new[] { 1f };
		hit.GroundFlag = new[] { false };
		hit.ParticleScriptDestroyTime = pass ? 0.5f : 1.6f;
		return go;
	}

	static void Particles(StepBase step, string particle, StepBase.NodePos node, float start, float duration)
	{
		step.ParticlePrefab = new[] { Resources.Load(particle) as GameObject };
		step.ParticleNode = new[] { node };
		step.Position = new[] { Vector3.zero };
		step.StartTime = new[] { start };
		step.particleDuration = new[] { duration };
	}

	// A particle that goes after its duration.
	static GameObject Particle(string name, float duration)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<ParticleExistTime>().particleDuration = duration;
		return go;
	}

	// Shown over a unit while its buff lasts (HUD_CharacterStatus.AddBuffParticle).
	static GameObject BuffParticle(string buff)
	{
		GameObject go = new GameObject(buff);
		go.AddComponent<ParticleSystem>();
		BuffParticleConfig config = go.AddComponent<BuffParticleConfig>();
		config.configPosition = new Vector3(0f, 1f, 0f);
		config.type = (BuffIndex.BuffType)Enum.Parse(typeof(BuffIndex.BuffType), buff);
		return go;
	}
}
