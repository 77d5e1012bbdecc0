/*
 * Generic singleton base that keeps the first live instance across scene loads, destroys later
 * duplicates, and lazily creates a hidden, unsaved host object when GetInstance is called with no
 * instance yet.
 */
using UnityEngine;

//全场景单件（不会自动析构）
public class BaseAllSceneSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static T GetInstance()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject();
            // AddComponent runs Awake at once, so base Awake already stores the new component
            // before this assignment repeats it.
            _instance = obj.AddComponent<T>();
            obj.name = _instance.GetType().Name;
            obj.hideFlags = HideFlags.DontSave;
            obj.hideFlags |= HideFlags.HideInHierarchy;
        }

        return _instance;
    }
}
