// Game-wide constants: battlefield layout, colours, the freemium build id, and the job / slot / map-control enums.
using UnityEngine;

public static class ConstParameter
{
	// Data: numbers = JobIndexer col 0 / CharacterAnimator row / team strings, names = Job/<name> prefabs; keep this order.
	public enum JobReference
	{
		Swordsman = 0,
		Archer = 1,
		Rogue = 2,
		Mage = 3,
		Priest = 4,
		Demon = 5,
		JobEnd = 6,
	}

	// Data: team slot 0-3 as in the "0#".."3#" team strings and Side*_Position; BattleFieldPositionEnd = not in the team.
	public enum BattleFieldPosition
	{
		FrontFirstCharacterData = 0,
		CenterUpCharacterData = 1,
		CenterDownCharacterData = 2,
		EndCharacterData = 3,
		BattleFieldPositionEnd = 4,
	}

	// Flags written into a room's control string (StageRouteRoomItem.SpecialBlockControlStr).
	public enum MapControlEnum
	{
		_AllBoss,
		_AllBattleRoomEvent,
	}

	// Application.bundleIdentifier of the free (ad) build; the premium build is "com.ZalteBex.FalsusChroniclePremium".
	public const string BUNDLE_IDENTIFIER_FREEMIUM = "com.ZalteBex.FalsusChronicle";

	// Layout only (values arbitrary): SideA stands at z < 0 facing +z, SideB at z > 0 facing -z, slots 4 units apart;
	// a unit's world position is Side*_Position[slot] * 4 + ORIGIN_POSITION; each side's centre is 8 from CENTER_POSITION
	// (TargetEffectDisplay.sideCenter).
	public static readonly Vector3 ORIGIN_POSITION = new Vector3(0f, 0f, 0f);
	public static readonly Vector3 CENTER_POSITION = new Vector3(0f, 0f, 0f);
	public static readonly Vector3[] SideA_Position = {
		new Vector3(0f, 0f, -1f), new Vector3(1f, 0f, -2f), new Vector3(-1f, 0f, -2f), new Vector3(0f, 0f, -3f) };
	public static readonly Vector3[] SideB_Position = {
		new Vector3(0f, 0f, 1f), new Vector3(-1f, 0f, 2f), new Vector3(1f, 0f, 2f), new Vector3(0f, 0f, 3f) };
	public static readonly Vector3 SIDEA_ROTATION = new Vector3(0f, 0f, 0f);
	public static readonly Vector3 SIDEB_ROTATION = new Vector3(0f, 180f, 0f);
	// SideB slots in world space (ActionTurn matches enemies to target buttons by them).
	public static readonly Vector3 SIDEB_FRONT_POSITION = SideB_Position[0] * 4 + ORIGIN_POSITION;
	public static readonly Vector3 SIDEB_CENTERUP_POSITION = SideB_Position[1] * 4 + ORIGIN_POSITION;
	public static readonly Vector3 SIDEB_CENTERDOWN_POSITION = SideB_Position[2] * 4 + ORIGIN_POSITION;
	public static readonly Vector3 SIDEB_BACK_POSITION = SideB_Position[3] * 4 + ORIGIN_POSITION;
	// HUD (HP bar, damage text) above each slot's unit, in the unit's local space; layout only.
	public static readonly Vector3[] SideA_HUD_LocalPosition = {
		new Vector3(0f, 7f, 0f), new Vector3(0f, 7f, 0f), new Vector3(0f, 7f, 0f), new Vector3(0f, 7f, 0f) };
	public static readonly Vector3[] SideB_HUD_LocalPosition = {
		new Vector3(0f, 7f, 0f), new Vector3(0f, 7f, 0f), new Vector3(0f, 7f, 0f), new Vector3(0f, 7f, 0f) };

	// Unit tint when nothing else colours it; story speaker and the others.
	public static readonly Color ActionColor = Color.white;
	public static readonly Color SelectedColor = Color.white;
	public static readonly Color NonSelectColor = Color.gray;

	public static bool isContainMapControlStr(string controlStr, MapControlEnum control)
	{
		return !string.IsNullOrEmpty(controlStr) && controlStr.Contains(control.ToString());
	}
}
