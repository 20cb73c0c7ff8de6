/// <summary>
/// A game event sent through T_EventMgr. The type is the constant's name, the form an
/// AnimationEndMsg carries in its prefab (m_strEventName).
/// </summary>
public class TriggerEvent
{
	public const string EVENT_OPENING_SPLASH_END	= "EVENT_OPENING_SPLASH_END";
	public const string EVENT_OPENING_WARNING_END	= "EVENT_OPENING_WARNING_END";
	public const string EVENT_NPC_TALK_END			= "EVENT_NPC_TALK_END";
	public const string EVENT_NPC_TALK_INTERRUPT	= "EVENT_NPC_TALK_INTERRUPT";
	public const string EVENT_ACHIEVEMENT_MOVIE_END	= "EVENT_ACHIEVEMENT_MOVIE_END";
	public const string EVENT_SPECIAL_THANKS_END	= "EVENT_SPECIAL_THANKS_END";
	public const string EVENT_SCREEN_FADE_END		= "EVENT_SCREEN_FADE_END";
	public const string EVENT_LEVEL_MASK_CLEARANCE	= "EVENT_LEVEL_MASK_CLEARANCE";
	public const string EVENT_CAMERA_ADJUST			= "EVENT_CAMERA_ADJUST";
	public const string EVENT_SWITCH_TARGET			= "EVENT_SWITCH_TARGET";
	public const string EVENT_PLATFORM_SCALE_END	= "EVENT_PLATFORM_SCALE_END";

	public string	type;
	public int		iValue;
	public int		iSubValue;

	public TriggerEvent(string type, int iValue = 0, int iSubValue = 0)
	{
		this.type = type;
		this.iValue = iValue;
		this.iSubValue = iSubValue;
	}
}
