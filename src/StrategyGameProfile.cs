/*
 * Holds one player profile: gold, ad count and three day counters that mirror one row of the
 * "profile" SQLite table, plus a four-slot team kept in PlayerPrefsX. Init must run first: it
 * stores the DbAccess and loads the row, and every setter then relies on that DbAccess. Each
 * setter updates only its own column, filtered by id. If that update reports 0, InsertToDatabase
 * writes all six columns. ResetData clears stored progress and the character table but keeps a
 * fixed set of PlayerPrefs keys.
 */
using Mono.Data.Sqlite;
using System;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

[System.Serializable]
public class StrategyGameProfile
{
    public int                      stageIndex;
    /// <summary>
    /// Key of the profile row. Every read and write below filters on it, so it must be set, whether
    /// serialized or through Copy, before Init or any setter runs.
    /// </summary>
    public int                      id;

    [SerializeField]
    private int                     gold;
    /// <summary>
    /// Receives the change in gold rather than the new total: going from 40 gold to 25 passes -15.
    /// </summary>
    public System.Action<int>       goldRefreshEvent;

    [SerializeField]
    private int                     missionDay;
    [SerializeField]
    private int                     accumulatedDay;
	[SerializeField]
	private int						huntDay;

    private int                     adsCount;

	/// <summary>
	/// When set, Init leaves the serialized team untouched and replaces the loaded mission day with
	/// testMainMissionDay.
	/// </summary>
	public bool          testMode;
	public int			testMainMissionDay;

	[SerializeField]
	private string[]				currentPlayerTeam;
	private const string			PLAYER_TEAM_KEY = "player_team";
	private const int				PLAYER_TEAM_MAX_SIZE = 4;

	[HideInInspector]
    public System.Action            AdsFinishedEvent;

	protected DbAccess dbAccess;

	public void Init(DbAccess dba)
    {
		dbAccess = dba;

        // If several rows match, the last one read wins. If none match, the fields keep their
        // serialized values.
        using (SqliteDataReader sqReader = dba.ReadFullTable("profile", " where id = " + id))
        {
            while (sqReader.Read())
            {
                gold = sqReader.GetInt32(sqReader.GetOrdinal("gold"));
                adsCount = sqReader.GetInt32(sqReader.GetOrdinal("ads_count"));
                missionDay = sqReader.GetInt32(sqReader.GetOrdinal("mission_day"));
                accumulatedDay = sqReader.GetInt32(sqReader.GetOrdinal("accumulated_day"));
				huntDay = sqReader.GetInt32(sqReader.GetOrdinal("hunt_day"));
            }
        }

		if (!testMode)
		{
			currentPlayerTeam = PlayerPrefsX.GetStringArray(PLAYER_TEAM_KEY);
			// A saved array with fewer than four entries, including an empty one when nothing was
			// saved, is replaced by four "-1" slots. A longer array is kept as it is.
			if (currentPlayerTeam.Length < PLAYER_TEAM_MAX_SIZE)
			{
				currentPlayerTeam = new string[] { "-1", "-1", "-1", "-1" };
			}
		}
		else
		{
			missionDay = testMainMissionDay;
		}
	}

    public int Gold
    {
        get
        {
            return gold;
        }
        set
        {
            // The delta is taken before gold is overwritten. Listeners therefore get the change
            // even though the stored total is already updated when they run.
            int deltaVal = value - gold;
            gold = value;
            if (goldRefreshEvent != null)
            {
                goldRefreshEvent(deltaVal);
            }

            // Setters update the row of this profile's id.
            int rlt = dbAccess.UpdateInto("profile", new string[] { "gold" }, new int[] { gold }, " id=" + id);
            // A result of 0 is taken to mean no row matched this id, so the full profile is
            // written through InsertToDatabase.
            if (rlt == 0)
            {
                InsertToDatabase();
            }
        }
    }

    public int MissionDay
    {
        get
        {
            return missionDay;
        }
        set
        {
            missionDay = value;
            int rlt = dbAccess.UpdateInto("profile", new string[] { "mission_day" }, new int[] { missionDay }, " id=" + id);
            if (rlt == 0)
            {
                InsertToDatabase();
            }
        }
    }

    public int AccumulatedDay
    {
        get
        {
            return accumulatedDay;
        }
        set
        {
            accumulatedDay = value;
            int rlt = dbAccess.UpdateInto("profile", new string[] { "accumulated_day" }, new int[] { accumulatedDay }, " id=" + id);
            if (rlt == 0)
            {
                InsertToDatabase();
            }
           
        }
    }


	public int HuntDay
	{
		get
		{
			return huntDay;
		}
		set
		{
			huntDay = value;
			int rlt = dbAccess.UpdateInto("profile", new string[] { "hunt_day" }, new int[] { huntDay }, " id=" + id);
			if (rlt == 0)
			{
				InsertToDatabase();
			}

		}
	}

    public int AdsCount
    {
        get
        {
            return adsCount;
        }
        set
        {
            adsCount = value;
            int rlt = dbAccess.UpdateInto("profile", new string[] { "ads_count" }, new int[] { adsCount }, " id=" + id);
            if (rlt == 0)
            {
                InsertToDatabase();
            }
            // Raised on every assignment, whatever the value, and only after the new count has
            // been written.
            if (AdsFinishedEvent != null)
            {
                AdsFinishedEvent();
            }
        }
    }

	public string[] CurrentPlayerTeam
	{
		set 
		{ 
			currentPlayerTeam = value;
			// The getter returns the held array, so changing its elements in place is not saved
			// until the property is assigned again.
			PlayerPrefsX.SetStringArray(PLAYER_TEAM_KEY, currentPlayerTeam);
		}
		get 
		{
			return currentPlayerTeam;
		}
	}

    /// <summary>
    /// Writes all six cached values as strings. It retries an update first and inserts a new row
    /// only when that update also reports 0, so an existing row is not inserted twice.
    /// </summary>
    void InsertToDatabase()
    {
        int rlt = dbAccess.UpdateInto("profile",
            new string[] { "id", "gold", "ads_count", "mission_day", "accumulated_day", "hunt_day" },
            new string[] { id + string.Empty, gold + string.Empty, adsCount + string.Empty, missionDay + string.Empty, accumulatedDay + string.Empty, huntDay + string.Empty }, " id=" + id);
        if (rlt == 0)
        {
            using(dbAccess.InsertIntoSpecific("profile",
            new string[] { "id", "gold", "ads_count", "mission_day", "accumulated_day", "hunt_day" },
            new string[] { id + string.Empty, gold + string.Empty, adsCount + string.Empty, missionDay + string.Empty, accumulatedDay + string.Empty, huntDay + string.Empty }))
            {}
        }
    }

    /// <summary>
    /// Overwrites the cached fields only. Unlike the setters, it writes nothing to the database and
    /// raises no event.
    /// </summary>
    public void Copy(int id, int gold, int missionDay, int accumulatedDay, int huntDay, int adsCount)
    {
        this.id = id;
        this.gold = gold;
        this.missionDay = missionDay;
        this.accumulatedDay = accumulatedDay;
        this.adsCount = adsCount;
        this.huntDay = huntDay;
    }

    public void ResetData()
    {
        // Writes the stored row directly, not through the setters, so goldRefreshEvent is not
        // raised. Gold becomes 40, the three day counters become 0, and ads_count is left as it
        // was.
        dbAccess .UpdateInto("profile", new string[] { "gold", "mission_day", "accumulated_day", "hunt_day" }, new int[] { 40, 0, 0, 0}, " id=" + id);

        // Six values are read before DeleteAll and written back after it, so they survive the
        // reset. Every other PlayerPrefs key, the saved team included, is cleared.
        int historyBestScore = PlayerPrefs.GetInt("historybestscore");

        int cuprum_cup = PlayerPrefs.GetInt("cuprum_cup");

        int silver_cup = PlayerPrefs.GetInt("silver_cup");

        int gold_cup = PlayerPrefs.GetInt("gold_cup");

        int monster_cup = PlayerPrefs.GetInt("monster_cup");

        int guide = PlayerPrefs.GetInt("guide");

        PlayerPrefs.DeleteAll();

        // backup

        PlayerPrefs.SetInt("historybestscore", historyBestScore);

        PlayerPrefs.SetInt("cuprum_cup", cuprum_cup);

        PlayerPrefs.SetInt("silver_cup", silver_cup);

        PlayerPrefs.SetInt("gold_cup", gold_cup);

        PlayerPrefs.SetInt("monster_cup", monster_cup);

        PlayerPrefs.SetInt("guide", guide);

        // Removes every row of the character table, not only rows linked to this profile's id.
        dbAccess.DeleteContents("character");

		// The assignment goes through the profile on the shared StrategyGameData.Instance, so
		// Instance must already be set by StrategyGameData.Init. Its setter saves the four "-1"
		// slots as well.
		string[] currentPlayerTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam = new string[] { "-1", "-1", "-1", "-1" };
		PlayerPrefsX.SetStringArray(PLAYER_TEAM_KEY, currentPlayerTeam);

    }
}
