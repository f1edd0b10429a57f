// DamageCounter enums: attributes and the damage rate they give.
namespace DamageCounter
{
	// Data: parsed by name (weapon profile column 5, skill profile column 10); the names are also sprite names.
	// None = 0 is the weapon default; a skill with None uses the weapon's attribute.
	public enum AttributionEnum
	{
		None = 0,
		Fire,
		Wind,
		Earth,
		Water,
		Light,
		Dark,
		NoAttribution,
		AttributionEnumEnd,
	}

	// None = 0 is the default of TargetStruct.status.
	public enum DamageUpOrDown
	{
		None = 0,
		Up25,
		Up50,
		Up100,
		Down25,
		Down50,
		Down100,
	}
}
