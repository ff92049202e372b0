/*
 * Keeps the single player profile (a PlayerDTO) in memory and exposes it through static properties
 * and methods for stats, cash, experience, level, boosters and characters. The profile is created
 * on first access from the base-64 blob stored in PlayerPrefs, or from fresh defaults when nothing
 * readable is stored. Most mutators change m_playerData, call Flush to store the whole object
 * again, and raise a matching static event, though the order of save and event differs between
 * them. While isLoggedIn is true, each Flush also starts a coroutine on GameController that posts
 * the profile to the server and reloads m_playerData from the saved blob.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Game Date Wrapper
/// </summary>
public class GameData : AbstractDataStorer
{
    /// <summary>
    /// Singleton .. repair upgrade
    /// </summary>
    private static GameData Instance
    {
        // The profile is built on the first access of any member that reads it; the constructor
        // loads the saved data or creates and saves defaults.
        get
        {
            if (m_instance == null) m_instance = new GameData();
            return m_instance;
        }
    }

    /// <summary>
    /// If we have save any data
    /// </summary>
    public static bool FirstRun
    {
        get
        {
            // Only the presence of the key counts; the constructor sets it, with an empty string,
            // whenever it had to create a fresh profile.
            return PlayerPrefs.HasKey("FirstRun");
        }
    }

    /// <summary>
    /// Flush starts the server sync only while this is true.
    /// </summary>
    public static bool isLoggedIn { get; set; }
    public static bool playingAsAGuest { get; set; }
    public static string ID { get; set; }

    /// <summary>
    /// Player Strength
    /// </summary>
    public static SafeInt Strength 
    { get{ return new SafeInt(10) + Instance.m_playerData.strenghtSecured; } }

    /// <summary>
    /// Player Health
    /// </summary>
    public static SafeInt Health
    { get { return new SafeInt(100) + new SafeInt(10 * Instance.m_playerData.healthSecured.Value); } }

    /// <summary>
    /// Set for name = range
    /// </summary>
    public static LevelRange LevelRange
    { get
        {
            //Take the level for range
            int r = (StatLevel(Stat.Strength) + StatLevel(Stat.Deffence)).Value;
            //Range from level
            return Enums.ToLevelRange(LevelRange.Level_1_5, r);
        }
    }

    /// <summary>
    /// Get | Set character
    /// </summary>
    public static Character Character
    {
        get
        {
            return Instance.m_playerData.personalData.character;
        }
        set
        {
            Instance.m_playerData.personalData.character = value;
            // The profile is saved before listeners are told, and the event carries the whole
            // PersonalInfoDTO rather than just the changed field; Name and Country follow the same
            // order.
            Instance.Flush();
            if (OnPersonalDataChange != null) OnPersonalDataChange(Instance.m_playerData.personalData);
        }
    }

    /// <summary>
    /// Get | Set Name
    /// </summary>
    public static string Name
    {
        get
        {
            return Instance.m_playerData.personalData.playerName;
        }
        set
        {
            Instance.m_playerData.personalData.playerName = value;
            Instance.Flush();
            if (OnPersonalDataChange != null) OnPersonalDataChange(Instance.m_playerData.personalData);
        }
    }

	public static Country Country
	{
		get
		{
			return Instance.m_playerData.personalData.country;
		}
		set
		{
			Instance.m_playerData.personalData.country = value;
			Instance.Flush();
			if (OnPersonalDataChange != null) OnPersonalDataChange(Instance.m_playerData.personalData);
		}
	}

    /// <summary>
    /// Get | Set cash
    /// </summary>
    public static SafeInt Cash
    {
        get
        {
            return Instance.m_playerData.coinsSecured;
        }
        set
        {
            // Compound assignments such as Cash -= price or Cash += x run this setter, so each one
            // saves the whole profile and raises OnCoinsChange with the new total as a plain int.
            Instance.m_playerData.coinsSecured = value;
            
            Instance.Flush();
            
            if (OnCoinsChange != null) OnCoinsChange(value.Value);
        }
    }

    /// <summary>
    /// Get | Set current level
    /// </summary>
    public static SafeInt Level
    {
        get
        {
            return Instance.m_playerData.levelSecured;
        }
        private set
        {
            // An unchanged level skips both the save and OnLevelChange, so experience gains that
            // stay within a level raise no level event.
            if (Instance.m_playerData.levelSecured == value) return;
            Instance.m_playerData.levelSecured = value;
         
            Instance.Flush();
            if (OnLevelChange != null) OnLevelChange(Instance.m_playerData.levelSecured.Value);
        }
    }

    /// <summary>
    /// Quantity experience
    /// </summary>
    public static SafeInt Experience
    {
        get
        {
            return Instance.m_playerData.experienceSecured;
        }
        set
        {
            Instance.m_playerData.experienceSecured = value;

            int levl = 0;

			// Counts the level thresholds that lie strictly below the new total; GetExpForLevel(k)
			// is the cumulative experience for k levels (100, 300, 600, ...).
			while (value.Value > GetExpForLevel(levl + 1))
            {
                levl += 1;
            }

			// A total exactly on the next threshold counts as reaching it, so the level is the
			// number of thresholds at or below the total plus one: 0 gives 1, 100 gives 2, 250
			// gives 2 and 300 gives 3.
			Level = (value.Value == GetExpForLevel(levl + 1)) ? new SafeInt(levl+2) : new SafeInt(levl+1);

            // The Level setter has already saved when the level changed; this Flush stores the new
            // experience when it did not.
            Instance.Flush();

            if (OnExpChange != null) OnExpChange(value.Value);
        }
    }

    /// <summary>
    /// Available Characters
    /// </summary>
    public static Character[] AvailableCharacters
    {
        // ToArray returns a new array, so callers cannot change the stored list through it.
        get { return Instance.m_playerData.availableCharacters.ToArray(); }
    }

    /// <summary>
    /// True if the player has shared on fb
    /// </summary>
    public static bool HasSharedFBLink
    {
        get
        {
            // Only the presence of the key is tested; the stored text is never read here.
            return PlayerPrefs.HasKey("HasSharedFBLink");
        }

        set
        {
            // Assigning false does nothing, so once the key is set it stays set through this
            // property.
            if (value)
            {
                PlayerPrefs.SetString("HasSharedFBLink", value.ToString());

                if (OnHasSharedFBLink != null) OnHasSharedFBLink();
            }
        }

    }

    #region Public methos
    /// <summary>
    /// Counts a death and saves; unlike most mutators it raises no event.
    /// </summary>
    public static void Died()
    {
        //aumentar cantidad de muertes
        Instance.m_playerData.stats.diedSecured++;
        Instance.Flush();
    }

    /// <summary>
    /// Kills are counted the same way; SyncWithServer sends both counters to the server.
    /// </summary>
    public static void Killed()
    {
        Instance.m_playerData.stats.killsSecured++;
        Instance.Flush();
    }

    /// <summary>
    /// Add avaliable character
    /// </summary>
    /// <param name="character"></param>
    public static void AddAvaliableCharacter(Character character)
    {
        // List.Add does not check for duplicates, so a character already present is added again;
        // the event is raised before the save.
        Instance.m_playerData.availableCharacters.Add(character);
        if (OnAvaliableCharacterChange != null) OnAvaliableCharacterChange(character);
        Instance.Flush();
    }

    /// <summary>
    /// Purchase some specific boost
    /// </summary>
    /// <param name="type"></param>
    public static void AddBooster(BoosterType type)
    {
        //Add the booster
        BoosterDTO boost = new BoosterDTO();
        // The new booster has no date; ActivateBooster stamps one when it moves the booster to the
        // active list.
        boost.type = type;
        // Listeners then get the number of unused boosters of this type after the add, as counted
        // by GetBoosters.
        Instance.m_playerData.availableBoosters.Add(boost);
        //Refresh booster amount
        if (OnBoosterAmountChange != null) OnBoosterAmountChange(type, GetBoosters(type).Length);
        Instance.Flush();
    }

    /// <summary>
    /// Use a booster
    /// </summary>
    /// <param name="type"></param>
    public static bool ActivateBooster(BoosterType type)
    {
        //Take Avaliable boosters
        BoosterDTO availableBooster = null;

        // Takes the first unused booster of the requested type in list order.
        for (int i = 0; i < Instance.m_playerData.availableBoosters.Count; i++)
        {
            BoosterDTO booster = Instance.m_playerData.availableBoosters[i];
            if (booster.type == type)
            {
                availableBooster = booster;
                break;
            }
        }

        if (availableBooster == null)
        {
            Logger.LogWarning("No available boosters to activate");
            // Returning false here leaves both booster lists unchanged.
            return false;
        }

        //Clean any active booster of same type
        BoosterDTO activeBooster = GetActiveBooster(type);

        // Only one booster per type may be active: an undated or expired one is removed to make
        // room, while one still running makes the call fail with both lists untouched.
        if (activeBooster != null)
        {
            //Time exceeded
            if (activeBooster.date == null || activeBooster.date.IsExceeded(type.ToDurationTime()))
            {
                Logger.Log("cleaning active booster : time exceeded");
                Instance.m_playerData.activeBoosters.Remove(activeBooster);
            }
            //Time not exceeded
            else
            {
                Logger.LogWarning("Already an active booster!");
                return false;
            }
        }

        //Init boosters time
        availableBooster.date = new DateDTO();
        // The start time is stamped only at activation, then the booster moves from the available
        // list to the active one before the save.
        availableBooster.date.Now();

        //Update lists
        Instance.m_playerData.availableBoosters.Remove(availableBooster);
        Instance.m_playerData.activeBoosters.Add(availableBooster);
        Instance.Flush();
        return true;
    }

    /// <summary>
    /// Add exp for kill
    /// </summary>
    /// <param name="opponentLevel"></param>
    public static void AddExperienceFromKill(int opponentLevel)
    {
        // Each kill earns 10 plus the opponent's level, e.g. 15 for a level 5 opponent; the +=
        // runs the Experience setter, which recomputes Level and saves.
        SafeInt earned = new SafeInt(10 + opponentLevel);
        Experience += earned;
    }

    /// <summary>
    /// Define how many coins add pero kill
    /// </summary>
    /// <param name="val"></param>
    public static void AddCashFromKill(int val)
    {
        // Values above 250 are replaced by 5, e.g. 300 adds 5 coins while 250 adds 250.
        if (val > 250) val = 5;
        Cash += new SafeInt(val);

    }

	public static SafeInt StatPrice(int level)
	{
		int r = 100;
		
		// Steps from level 1 up to the requested level; the branch tests the requested level
		// rather than i, so levels under 51 use one formula throughout and levels from 51 up use
		// the other.
		for (int i = 1; i < level; i++) {
			if (level < 51) {
				// Integer ten percent growth: level 1 costs 100, 2 costs 110, 3 costs 121 and 4
				// costs 133.
				r += r / 10;
			} else {
				// Linear growth of 1000 plus i-1 per step, so level 51 costs 100 + 50*1000 +
				// (0+1+...+49) = 51325.
				r = r + 1000 + i - 1;
			}
		}
		return new SafeInt(r);
	}
	
	/// <summary>
	/// Experience for next level
	/// </summary>
	/// <param name="level">Level.</param>
	public static int GetExpForLevel(int level)
	{
		// Cumulative experience for the given number of levels, 100*(1+2+...+level): 0 gives 0, 1
		// gives 100, 2 gives 300 and 3 gives 600.
		int acum = 0;
		for (int i = 0; i < level; i++) {
			acum += 100 * (i+1);    
		}

		return acum;
	}
	#endregion

    #region Player Upgrade

    /// <summary>
    /// Get min level from parameter
    /// </summary>
    /// <param name="stat"></param>
    /// <returns></returns>
    public static SafeInt StatLevel(Stat stat)
    {
        SafeInt value;
        // A stat that no case handles returns this default-constructed SafeInt.
        value = new SafeInt(); 
		switch (stat)
        {
            case Stat.Strength:
                value = Instance.m_playerData.strenghtSecured;
                break;
            case Stat.Deffence:
                value = Instance.m_playerData.healthSecured;
                break;
            case Stat.Block:
                value = Instance.m_playerData.blockSecured;
                break;
            case Stat.Special:
                value = Instance.m_playerData.specialSecured;
                break;
        }
        return value;
    }

    /// <summary>
    /// Add stat point
    /// </summary>
    /// <param name="stat"></param>
    public static void AddStatPoint(Stat stat)
    {
        SafeInt val = StatLevel(stat);
        // The price comes from the level before the increment, so raising a stat from 1 to 2 costs
        // StatPrice(1) = 100.
        SafeInt price = StatPrice(val.Value);
        switch (stat)
        {
            case Stat.Strength:
                Instance.m_playerData.strenghtSecured++;
                break;
            case Stat.Deffence:
                Instance.m_playerData.healthSecured++;
                break;
            case Stat.Block:
                Instance.m_playerData.blockSecured++;
                break;
            case Stat.Special:
                Instance.m_playerData.specialSecured++;
                break;
        }

        // Cash's setter saves and raises OnCoinsChange, so the coin event fires before
        // OnStatChange.
        Cash -= price;

        if (OnStatChange != null) OnStatChange(stat);
        Instance.Flush();
    }
    #endregion

    #region Boosters

    /// <summary>
    /// Add a specific boosters in to player data
    /// </summary>
    /// <param name="value"></param>
    public static void AddBoughtItemInformation(string value)
    {
        // Creates the list when the stored profile lacks it.
        if (Instance.m_playerData.boughtInfo == null) Instance.m_playerData.boughtInfo = new List<string>();

        Instance.m_playerData.boughtInfo.Add(value);
        Instance.Flush();
    }

    /// <summary>
    /// Get boosters avaliables
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static BoosterDTO[] GetBoosters(BoosterType type)
    {
        List<BoosterDTO> boosters = new List<BoosterDTO>();

        for (int i = 0; i < Instance.m_playerData.availableBoosters.Count; i++)
        {
            BoosterDTO booster = Instance.m_playerData.availableBoosters[i];
            if (booster.type == type)
            {
                boosters.Add(booster);
            }
        }

        // A new array each call, empty when no unused booster of the type exists.
        return boosters.ToArray();
    }

    /// <summary>
    /// Get active boosters
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static BoosterDTO GetActiveBooster(BoosterType type)
    {
        // Returns the first active booster of the type, or null; it does not look at whether its
        // time has run out, which ActivateBooster checks itself.
        BoosterDTO activeBooster = null;

        for(int i = 0; i < Instance.m_playerData.activeBoosters.Count; i++)
        {
            BoosterDTO booster = Instance.m_playerData.activeBoosters[i];
            if(booster.type == type)
            {
                activeBooster = booster;
                break;
            }
        }

        return activeBooster;
    }
    #endregion

    #region Save Info in Server
    /// <summary>
    /// Return the raw data of the data
    /// </summary>
    /// <returns></returns>
    public static string GetRawData()
    {
        // The base-64 string last saved to PlayerPrefs, or null when nothing is saved; in-memory
        // changes not yet flushed are not in it.
        return Instance.GetRawData(FILE_NAME);
    }
    
    /// <summary>
    /// Implements raw data to the player
    /// </summary>
    /// <param name="data"></param>
    public static void FromOuterData(string data)
    {
        //Take the meta data
        PlayerDTO meta = (PlayerDTO)Instance.Deserialize(data);
        
        //Check if null
        if (meta == null)
        {
			// Unreadable data deletes the saved key and resets the profile to defaults, which
			// ClearData saves again.
			Logger.Log("Data is null");
            //Unknown data, clear
            Instance.Clear(FILE_NAME);
            ClearData();
            return;
        }
		
        //Check if secured
        if (!meta.isSecured)
        {
            // Data with isSecured false holds its values in the plain int fields; they are copied
            // into the SafeInt fields that this class reads, and isSecured marks the copy as done.
            meta.levelSecured = new SafeInt(meta.level);
            meta.experienceSecured = new SafeInt(meta.experience);
            meta.coinsSecured = new SafeInt(meta.coins);
            meta.strenghtSecured = new SafeInt(meta.strenght);
            meta.healthSecured = new SafeInt(meta.health);
            meta.blockSecured = new SafeInt(meta.block);
            meta.specialSecured = new SafeInt(meta.special);
            
            meta.stats.killsSecured = new SafeInt(meta.stats.kills);
            meta.stats.diedSecured = new SafeInt(meta.stats.died);
            meta.stats.punchesSecured = new SafeInt(meta.stats.punches);
            meta.stats.successfullPunchesSecured = new SafeInt(meta.stats.successfullPunches);
            meta.isSecured = true;
			Logger.Log("Transfering data to secured variables");
        }
        
        // The new profile is only held in memory here: nothing is saved and no event is raised
        // until a later Flush.
        Instance.m_playerData = meta;
    }
    
    /// <summary>
    /// Clear data
    /// </summary>
    public static void ClearData()
    {
        //Clear
        Instance.m_playerData = new PlayerDTO();
        // Resets to a fresh PlayerDTO and saves it, which also syncs while logged in.
        Instance.Flush();
    }

	/// <summary>
	/// Clears the preferencias
	/// </summary>
	public static void ClearPrefs()
	{
		// Removes only the saved key; the in-memory profile stays and the next Flush writes it
		// back.
		Instance.Clear(FILE_NAME);
	}

    /// <summary>
    /// Save current data
    /// </summary>
    private void Flush()
    {
        // Every Flush serializes and stores the whole profile, not just the changed field.
        Save(m_playerData, FILE_NAME);
		Logger.Log ("isLoggedIn", GameData.isLoggedIn);
        // StartCoroutine runs SyncWithServer up to its first yield at once, so the form and the
        // reload from the saved blob happen inside this call.
        if (GameData.isLoggedIn) MonoSingleton<GameController>.instance.StartCoroutine(SyncWithServer());
    }

    /// <summary>
    /// Sync with server
    /// </summary>
    /// <returns></returns>
    private IEnumerator SyncWithServer()
    {
        //User you data name + clave unica
        string hash = Md5Sum(Instance.m_playerData.personalData.playerName + bl_LoginDataBase.Instance.SecretKey).ToLower();

        // The hash sent with the form is the lowercase MD5 hex of the player name followed by the
        // login database's secret key; the level goes out as the score.
        int t_kills = Instance.m_playerData.stats.killsSecured.Value;
        int t_deaths = Instance.m_playerData.stats.diedSecured.Value;
        int t_score = Instance.m_playerData.levelSecured.Value;

        //initialize form
        WWWForm mForm = new WWWForm();
        //Player Name
        mForm.AddField("name", Instance.m_playerData.personalData.playerName);
        mForm.AddField("kills", t_kills);
        mForm.AddField("deaths", t_deaths);
        mForm.AddField("score", t_score);
        //security code
        mForm.AddField("hash", hash);
        //Save raw info
        mForm.AddField("data", GetRawData());
        //save other info
        mForm.AddField("typ", "1");


		// Reloads m_playerData as a new object deserialized from the blob just saved, so
		// PlayerDTO, list or booster references taken before a Flush no longer point at the live
		// profile while logged in.
		FromOuterData (GetRawData ());

		Logger.Log ("Country", Country);

        //Send to secure server
        WWW www = new WWW(bl_LoginDataBase.Instance.GetUrl(bl_LoginDataBase.URLType.SaveInfo), mForm);
        Logger.Log("Processing...");
        // Waits for the request to finish; only a successful response is logged.
        yield return www;
        //check if istn error
        if (www.error == null)
        {
            //Save succesfull
            Logger.Log("Saved Info Successfully.");
        }
    }

    /// <summary>
    /// Convert string to code
    /// </summary>
    public string Md5Sum(string input)
    {
        // Use input string to calculate MD5 hash
        using MD5 md5 = new MD5CryptoServiceProvider();
        // Encoding.ASCII turns each non-ASCII character into '?' before hashing.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // Convert the byte array to hexadecimal string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // Two uppercase hex digits per byte give 32 characters for MD5's 16 bytes;
            // SyncWithServer lowercases the result.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
    #endregion

    #region Variables & events
    //File name
    private const string FILE_NAME = "playerInfo.dat";

    //Action events
    public static System.Action OnInfoChange;
    public static System.Action OnHasSharedFBLink;
    public static System.Action<Character> OnAvaliableCharacterChange;
    public static System.Action<Stat> OnStatChange;
    public static System.Action<int> OnLevelChange;
    public static System.Action<int> OnExpChange;
    public static System.Action<int> OnCoinsChange;
    public static System.Action<BoosterType, int> OnBoosterAmountChange;
    public static System.Action<PersonalInfoDTO> OnPersonalDataChange;

    //Single reference
    private static GameData m_instance;
    //Player Data
    private PlayerDTO m_playerData;
    #endregion

    #region Class builders
    /// <summary>
    /// The base constructor limits the formatter to PlayerDTO and the types of its fields.
    /// </summary>
    private GameData() : base(typeof(PlayerDTO))
    {
        // Load returns null when no key is saved, the stored value is empty, or deserialization
        // fails.
        m_playerData = (PlayerDTO) Load(FILE_NAME);

        // With nothing readable, a default profile is created, FirstRun is marked, and the profile
        // is saved at once.
        if (m_playerData == null)
        {
            m_playerData = new PlayerDTO();
            PlayerPrefs.SetString("FirstRun", string.Empty);
			Flush();
        }
    }
    #endregion
}
