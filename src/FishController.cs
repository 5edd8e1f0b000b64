/*
 * OnCatHit marks the fish as eaten. On the next Update the fish raises OnEaten, scores through its
 * ScoreElement and deactivates its GameObject.
 */
using UnityEngine;
using MovementEffects;

[RequireComponent(typeof(ScoreElement))]
public class FishController : MonoBehaviour {

    public delegate void Action();

    public static Action OnEaten = delegate () { };

    private bool mEaten;

    private ScoreElement mScoreElement;

    void Awake()
    {
        mScoreElement = GetComponent<ScoreElement>();
    }

    void OnCatHit()
    {

        MasterAudio.PlaySound("fish");
        mEaten = true;
    }

	// Update is called once per frame
	void Update () 
    {
        if (mEaten)
        {
            // Cleared first, so the fish is counted only once even if the object is activated
            // again.
            mEaten = false;
            OnEaten();
            mScoreElement.DoScore();
            gameObject.SetActive(false);
        }
	}
}
