/*
 * Serializable profile part of PlayerDTO: character, name, country and color; the GameData setters
 * save it and raise OnPersonalDataChange.
 */
using UnityEngine;
using System;

/// <summary>
/// Personal Information
/// </summary>
[System.Serializable]
public class PersonalInfoDTO
{

	public Character character;
	public string playerName = String.Empty;
	public Country country = Country.Undefined;

    public ColorDTO color = new ColorDTO();
}
