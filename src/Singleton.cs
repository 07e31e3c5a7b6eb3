/*
 * A base class keeping one live instance per type T. The first to wake claims Instance, and later
 * copies destroy their own GameObject. By default the instance persists across scene loads, and a
 * subclass overriding Awake must call base.Awake to register.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    [SerializeField]
    private bool m_preserveOnLoad = true;

    public virtual void Awake()
    {
        if(Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this as T;

        if (m_preserveOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
