// CharacterStatusParameter interfaces of BaseParameter, EquipParameter, SkillParameter and CharacterStatus (no caller uses them as types).
namespace CharacterStatusParameter
{
	public interface BaseParameterInterface
	{
	}

	public interface EquipParameterInterface
	{
	}

	public interface SkillParameterInterface
	{
	}

	public interface CharacterStatusInterface
	{
	}
}
