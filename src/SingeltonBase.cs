using UnityEngine;

/// <summary>
/// Base of the scene's managers: Instance is the scene's one T, looked up again when none is known
/// or the known one was destroyed.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();
            return instance;
        }
    }
}
