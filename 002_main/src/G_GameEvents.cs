/// <summary>
/// The run's state (G_DataType.G_FIGHT_STATE) has changed.
/// </summary>
public class G_GameStatusEvent : GameEvent
{
	public const string EVT_TAG = "G_GameStatusEvent";

	public G_GameStatusEvent() : base(EVT_TAG)
	{
	}
}

/// <summary>
/// The coins picked up in the run (G_DataType.TYPE_CURRENCY) have changed.
/// </summary>
public class G_CollectionCoinEvent : GameEvent
{
	public const string EVT_TAG = "G_CollectionCoinEvent";

	public G_CollectionCoinEvent() : base(EVT_TAG)
	{
	}
}

/// <summary>
/// The enemies killed in the run (G_DataType.TYPE_ENEMY) have changed.
/// </summary>
public class G_KillNpcEvent : GameEvent
{
	public const string EVT_TAG = "G_KillNpcEvent";

	public G_KillNpcEvent() : base(EVT_TAG)
	{
	}
}

/// <summary>
/// An item has been used up in the run (GameDataManager.addCostItem).
/// </summary>
public class G_ConsumeEvent : GameEvent
{
	public const string EVT_TAG = "G_ConsumeEvent";

	public G_ConsumeEvent() : base(EVT_TAG)
	{
	}
}

/// <summary>
/// The current life (G_DataType.TYPE_HEART) has changed.
/// </summary>
public class G_HealthEvent : GameEvent
{
	public const string EVT_TAG = "G_HealthEvent";

	public G_HealthEvent() : base(EVT_TAG)
	{
	}
}

/// <summary>
/// The progress towards the level target (G_DataType.DT_LEVEL_TARGET_CURCOUNT) has changed.
/// </summary>
public class G_TaskProgressChangeEvent : GameEvent
{
	public const string EVT_TAG = "G_TaskProgressChangeEvent";

	public G_TaskProgressChangeEvent() : base(EVT_TAG)
	{
	}
}

/// <summary>
/// The seconds left in a timed level (G_DataType.TYPE_PERFORMANCE) have changed.
/// </summary>
public class TimeRemainChangeEvent : GameEvent
{
	public const string EVT_TAG = "TimeRemainChangeEvent";

	public TimeRemainChangeEvent() : base(EVT_TAG)
	{
	}
}
