/// <summary>
/// A player's counters in the current match, sent with the score.
/// </summary>
public class s_Player_Info
{
	public int			CNT_KILL;
	public int			CNT_DEATH;
	public int			CNT_HEADSHOT;
	public int			CNT_DOUBLE;
	public int			CNT_MULTI;
	public int			CNT_SPECIAL;
	public int			CNT_GRENADE;
	public int			CNT_SUISIDE;
	public int			CNT_TEAMKILL;
	public int			CNT_TEAM_RED;
	public int			CNT_TEAM_BLUE;
}
