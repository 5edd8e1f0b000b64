/*
 * Static access point for the shield and magnet timers. The first instance to wake becomes the
 * shared one, and on level restart it clears both timers.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour {

    private static PowerupManager mInstance = null;
    public Powerup shield = null;
    public Powerup magnet = null;

    public static bool isActive
    {
        get
        {
            // True whenever some instance has registered, which callers check before using
            // instance.
            return mInstance != null;
        }
    }

    public static PowerupManager instance
    {
        get { return mInstance; }
    }

    private void Awake()
    {
        // Later instances leave the first one in place.
        if (!instance)
        {
            mInstance = this;
        }
    }
    private void OnEnable()
    {
        LevelController.OnLevelRestart += OnLevelRestart;
    }

    private void OnDisable()
    {
        LevelController.OnLevelRestart -= OnLevelRestart;
    }

    private void OnLevelRestart()
    {
        if (shield)
            shield.Deactivate();
        if (magnet)
            magnet.Deactivate();
    }
}
