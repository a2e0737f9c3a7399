/// <summary>
/// Plain public-field record of one player's data, with no logic and no checks.
/// </summary>
public class JsonData
{

    public string UID;
	public bool EXIST;
	public string NAME;
	public int COUNT_SCORE;
	public int COUNT_SCORE_MONTH;
	public int COUNT_SCORE_ALLTIME;
	public int TILES;
	public int TIME_SPENDED;
	public int PREW_TIME_SPENDED;
	/// <summary>
	/// Null until assigned.
	/// </summary>
	public int[] CARDS;
	public int PREW_SCORE;
	public bool ALREADY_ENTRY;
	public string VERSION;

}
