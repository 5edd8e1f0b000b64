/*
 * Countdown timer: it is active while time remains, Activate adds or replaces seconds, and Update
 * subtracts frame time.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

    private float mTimer;

    public bool isActive
    {
        get { return mTimer > 0; }
    }

    public void Activate(float time, bool additive = true)
    {
        if (additive)
        {
            mTimer += time;
        }
        else
        {
            mTimer = time;
        }
    }

    public void Deactivate()
    {
        mTimer = 0f;
    }

    void Update() {
        if (isActive) {
            mTimer -= Time.deltaTime;
            // Clamps an overshoot to zero so a later additive Activate is not shortened.
            if (!isActive) {
                Deactivate();
            }
        }
    }
}
