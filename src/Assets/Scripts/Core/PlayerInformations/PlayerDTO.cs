using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Player data transfer object 
/// </summary>
[System.Serializable]
public class PlayerDTO
{
    /// <summary>
    /// Current Level
    /// </summary>
    public int level;
    /// <summary>
    /// Actual Experience
    /// </summary>
    public int experience;
    /// <summary>
    /// Player coins
    /// </summary>
    public int coins;
    /// <summary>
    /// Strengh stats
    /// </summary>
    public int strenght;
    /// <summary>
    /// Health stats
    /// </summary>
    public int health;

    public int block;
    public int special;

    #region Security
    /// <summary>
    /// Security level .. data secured values
    /// </summary>
    public bool isSecured;
    /// <summary>
    /// Level
    /// </summary>
    public SafeInt levelSecured;
    /// <summary>
    /// Experience points
    /// </summary>
    public SafeInt experienceSecured;
    /// <summary>
    /// Current coins
    /// </summary>
    public SafeInt coinsSecured;
    /// <summary>
    /// Strengh stats
    /// </summary>
    public SafeInt strenghtSecured;
    /// <summary>
    /// Health stats
    /// </summary>
    public SafeInt healthSecured;

    public SafeInt blockSecured;
    public SafeInt specialSecured;
    //Points avaliable
    public int abilityPoints;
    #endregion

    /// <summary>
    /// True if current player is a guest
    /// </summary>
    public bool isGuest;
    /// <summary>
    /// Characters that the player can play with
    /// </summary>
    public List<Character> availableCharacters;
    /// <summary>
    /// Player Boosters
    /// </summary>
    public List<BoosterDTO> availableBoosters;
    /// <summary>
    /// Active player Boosters
    /// </summary>
    public List<BoosterDTO> activeBoosters;

    /// <summary>
    /// Information about bought items
    /// </summary>
    public List<string> boughtInfo;

    /// <summary>
    /// Personal info
    /// </summary>
    public PersonalInfoDTO personalData;
    /// <summary>
    /// Statistics
    /// </summary>
    public PlayerStatsDTO stats;

    /// <summary>
    /// A new player is a guest at level 1, with every stat at 1, no experience or coins, and two
    /// starting characters.
    /// </summary>
    public PlayerDTO()
    {
        //Init values
        level = 1;
        strenght = 1;
        health = 1;
        block = 1;
        special = 1;

        // Each secured value starts at the same number as its plain field above. Keep both sides
        // of a pair in step when changing defaults.
        levelSecured = new SafeInt(1);
        experienceSecured = new SafeInt(0);
        coinsSecured = new SafeInt(0);
        strenghtSecured = new SafeInt(1);
        healthSecured = new SafeInt(1);
        blockSecured = new SafeInt(1);
        specialSecured = new SafeInt(1);

        // Players start as guests until something clears this flag.
        isGuest = true;
        availableCharacters = new List<Character>(){
            Character.Chlopaczek,
			Character.Ultraska
        };

        // Lists and nested objects are created here so callers can add to them without null
        // checks.
        availableBoosters = new List<BoosterDTO>();
        activeBoosters = new List<BoosterDTO>();
        boughtInfo = new List<string>();
        personalData = new PersonalInfoDTO();
        stats = new PlayerStatsDTO();
    }

}
