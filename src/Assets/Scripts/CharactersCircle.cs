/*
 * Lays out character objects on an ellipse around centerPos while in the editor, not in play mode.
 * When the updateCharacters toggle is set, Update rebuilds the characters array from every
 * CharacterComponent in the scene, then clears the toggle. PositionCharacters runs on every editor
 * Update and places each object by its character enum value. It also turns each object to face
 * away from the centre, or toward it when inner is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CharactersCircle : MonoBehaviour {

    #region Fields
    CharacterComponent[] m_chooseCharacters;
    public GameObject[] characters; //where to place characters    
    public Vector3 centerPos = new Vector3(0f, 0f, 32f);
    public float radiusX;
    public float radiusY;
    public bool isCircular;
    public bool inner = false;
    public bool vertical = true;
    private Vector3 pointPos;

    /// <summary>
    /// An inspector toggle that triggers a single rebuild of the array; Update sets it back to
    /// false afterwards.
    /// </summary>
    public bool updateCharacters = false;

    #endregion

    #region Methods

    #region UnityMethods
    private void Update() {
       
        if (Application.isPlaying == false) {
            if (updateCharacters) {
                characters = null;
                m_chooseCharacters = GameObject.FindObjectsOfType<CharacterComponent>();
                characters = new GameObject[m_chooseCharacters.Length];
                for (int i = 0; i < m_chooseCharacters.Length; i++) {
                    var charInt = (int)m_chooseCharacters[i].character;
                    // Each character's enum value is its array slot, so the values must run from 0
                    // to count-1. A duplicate value overwrites an earlier slot, and a value of
                    // count or more is out of range.
                    characters[charInt] = m_chooseCharacters[i].gameObject;
                }

                updateCharacters = false;
            }

            PositionCharacters();
        }
    }
    #endregion

    void PositionCharacters() {
        if (characters == null)
            return;
        for (int i = 0; i < characters.Length; i++) {
            int id = (int)characters[i].GetComponent<CharacterComponent>().character;
            // The position depends on the enum id, not on the loop index. For example, with 4
            // characters id 1 gives t = 0.25 and an angle of π/2, so x = radiusX and y = 0. Id 0
            // sits at x = 0, y = radiusY.
            float t = id / (float)characters.Length;
            float angleRad = t * Mathf.PI * 2;
            float x = Mathf.Sin(angleRad) * radiusX;
            float y = Mathf.Cos(angleRad) * radiusY;

            // When vertical is true the ellipse lies in the XY plane. Otherwise the y value goes
            // into Z and the ellipse lies flat in XZ.
            if (vertical) {
                pointPos = new Vector3(x, y) + centerPos;
            }
            else if (!vertical) {
                pointPos = new Vector3(x, 0f, y) + centerPos;
            }

            characters[i].transform.position = pointPos;

            Vector3 normalVector;

            normalVector = pointPos - centerPos;

            // Flipping the vector makes the object look toward the centre instead of away from it.
            if (inner) {
                normalVector *= -1;
            }

            characters[i].transform.rotation = Quaternion.LookRotation(normalVector, Vector3.up);
        }

        // radiusY is copied only after this pass, so the circular shape first shows on the next
        // Update.
        if (isCircular) {
            radiusY = radiusX;
        }
    }
    #endregion
}
