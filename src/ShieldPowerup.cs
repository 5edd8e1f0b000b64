/*
 * Takes the manager's shield Powerup at start; DoPowerup then adds time seconds to it.
 */
using UnityEngine;

public class ShieldPowerup : MonoBehaviour {

    private Powerup powerup;

    public float time = 10f;

    void Start() {
        if (PowerupManager.isActive) {
            powerup = PowerupManager.instance.shield;
        }
    }

    void DoPowerup() {
        if (powerup) {
            powerup.Activate(time, true);
        }
    }
}
