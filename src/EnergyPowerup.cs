/*
 * DoPowerup adds time seconds to a Powerup's timer, but only when a Powerup reference is set.
 */
using UnityEngine;

public class EnergyPowerup : MonoBehaviour {

    private Powerup powerup;

    public float time = 10f;

    void Start()
    {
        if (PowerupManager.isActive)
        {
        }
    }

    void DoPowerup() {
        if (powerup) {
            powerup.Activate(time, true);
        }
    }
}
