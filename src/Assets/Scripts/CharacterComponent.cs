/*
 * A component that only holds a reference to a Character.
 */
using UnityEngine;

public class CharacterComponent : MonoBehaviour {

    public Character character;
}
