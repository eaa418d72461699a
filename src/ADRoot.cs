/*
 * Keeps one ADRoot alive across scene loads; any later copy destroys its own GameObject.
 */
using UnityEngine;

public class ADRoot : MonoBehaviour
{
    public static ADRoot instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
