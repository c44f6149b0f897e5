/*
 * Keeps a single sound object alive across scene loads, and any later copy destroys itself.
 */
using UnityEngine;

public class BgSoundController : MonoBehaviour
{
    private static BgSoundController instance = null;
    public static BgSoundController Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            // Returning here stops a duplicate from replacing the existing instance or being kept
            // across scene loads.
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
