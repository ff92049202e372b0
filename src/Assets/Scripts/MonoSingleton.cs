using UnityEngine;

/// <summary>
/// One live component of type T, kept across scenes; Init is called once from Awake
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {

    static T m_instance;

    public static T instance {
        get {
            if (m_instance == null) {
                m_instance = FindObjectOfType<T>();
                if (m_instance == null) {
                    m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return m_instance;
        }
    }

    protected virtual void Awake() {
        if (m_instance != null && m_instance != this) {
            Destroy(gameObject);
            return;
        }
        m_instance = (T)this;
        DontDestroyOnLoad(gameObject);
        Init();
    }

    public virtual void Init() {
    }
}
