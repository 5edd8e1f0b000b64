/*
 * Takes the manager's magnet Powerup at start; DoPowerup then adds time seconds to its timer.
 */
using UnityEngine;

public class MagnetPowerup : MonoBehaviour {

    private Powerup powerup;

    public float time = 10f;

    void Start() {
        if (PowerupManager.isActive) {
            powerup = PowerupManager.instance.magnet;
        }
    }

    void DoPowerup() {
        if (powerup) {
            powerup.Activate(time, true);
        }
    }
}
