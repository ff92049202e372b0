using UnityEngine;

[System.Serializable]
public class PlayerStatsDTO  {

    //Kills
    public int kills;
    //Times that died
    public int died;
    //All punches ..logic ->successfull || null = Failures
    public int punches;
    //Only sucessfull punches
    public int successfullPunches;

    #region Security
    /// <summary>
    /// Secured counters start at zero, matching the plain counters, which default to 0.
    /// </summary>
    public SafeInt killsSecured = new SafeInt(0);
    public SafeInt diedSecured = new SafeInt(0);
    public SafeInt punchesSecured = new SafeInt(0);
    public SafeInt successfullPunchesSecured = new SafeInt(0);
    #endregion
	
}
