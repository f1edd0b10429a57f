// StageRouteMapBase: the enums of the stage route map (rooms, blocks, directions).
public static class StageRouteMapBase
{
	// _Unknown = 0: rooms start unexplored and are never set back to it.
	public enum RoomStatusEnum
	{
		_Unknown = 0,
		Battling,
		GoodRouteClear,
		BadRouteClear,
	}

	// The names are the room sprite names (and AwardOperation.CountStar's strings).
	public enum RoomType
	{
		Zero,
		One,
		Two,
		Three,
		Four,
		Boss,
		Surprise,
	}

	public enum StageRouteMapType
	{
		Normal,
		Particular,
		Boss,
	}

	// The values are grid steps: the route code adds (int)direction to a room position.
	public enum CheckPointDirection
	{
		Decrease = -1,
		Invariable = 0,
		Increase = 1,
	}
}
