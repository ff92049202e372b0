/*
 * Holds one ranking row built from a pipe-separated string of rank, name, kills, deaths, level and
 * flag, with the numbers wrapped in SafeInt.
 */
using System;
using UnityEngine;

//class that managges the users in the ranking
public class UserRankingDTO
{
    public SafeInt rank = new SafeInt(1);
    public string name = string.Empty;
    public SafeInt kills = new SafeInt(0);
    public SafeInt deaths = new SafeInt(0);
    public SafeInt level = new SafeInt(0);
	public string flag = "en";

    public UserRankingDTO(string data)
    {
        Logger.Log(data);
        // "|"[0] is the char '|'; the string needs at least six parts in this order, otherwise
        // indexing throws, and int.Parse throws on non-numeric fields.
        string[] splits = data.Split("|"[0]);
		rank = new SafeInt(int.Parse (splits [0]));
		name = (splits [1]);
		kills = new SafeInt(int.Parse (splits [2]));
		deaths = new SafeInt(int.Parse (splits [3]));
		level = new SafeInt(int.Parse (splits [4]));
		flag = splits [5];

    }
}
