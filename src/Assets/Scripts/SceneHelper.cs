/*
 * Maps scene names to indices by their position in the inspector-set scenes array and loads scenes
 * by those indices. The index is passed to SceneManager as a build index, so the array order must
 * match the build settings. An unknown name gives -1; load calls skip it, and LoadSceneAsync then
 * returns null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Collections.Generic;

public class SceneHelper : MonoBehaviour {

    public string[] scenes;

	public void LoadScene(int index, LoadSceneMode mode) {                
        if (index != -1) {
            SceneManager.LoadScene(index, mode);
        }
    }

    public void LoadScene(string name, LoadSceneMode mode) {
        var index = GetSceneID(name);
        LoadScene(index, mode);
    }

    public AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) {

        if (index != -1) {
            return SceneManager.LoadSceneAsync(index, mode);
        }

        return null;
    }

    public AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) {
        var index = GetSceneID(name);
        return LoadSceneAsync(index, mode);
    }

    /// <summary>
    /// Get scene id from scene name
    /// </summary>
    public int GetSceneID(string sceneName) {
        for (int i = 0; i < scenes.Length; i++) {
            // Uses an exact, case-sensitive match, and the first match wins when a name is listed
            // twice.
            if (scenes[i].Equals(sceneName))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Returns scene ids from scene prefixes
    /// </summary>
    public int[] GetScenesIDsFromPrefix(string prefix) {
        List<int> result = new List<int>();
        for (int i = 0; i < scenes.Length; i++) {
            // For example, prefix "level" matches both "level1" and "level2". When nothing
            // matches, the result is an empty array.
            if (scenes[i].StartsWith(prefix)) {
                result.Add(i);
            }
        }

        return result.ToArray();
    }
}
