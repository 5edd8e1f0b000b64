using UnityEngine;

/// <summary>
/// Persistent singleton that completes each achievement once, when a run's score reaches it, and
/// raises OnAchivementCompleted for it. Later copies destroy themselves in Awake.
/// </summary>
public class AchivementManager : MonoBehaviour
{
	public static System.Action<Achivement> OnAchivementCompleted = delegate (Achivement a) { };

	public Achivement[] achivements = new Achivement[0];

	private static AchivementManager mInstance;

	public static AchivementManager instance
	{
		get
		{
			return mInstance;
		}
	}


	void Awake()
	{
		if(!instance)
		{
			mInstance = this;
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}


	void OnEnable()
	{
		LevelController.OnScoreUpdated += OnScoreUpdated;
	}


	void OnDisable()
	{
		LevelController.OnScoreUpdated -= OnScoreUpdated;
	}


	void OnScoreUpdated(int score)
	{
		foreach(Achivement achivement in achivements)
		{
			if(!achivement.completed && score >= achivement.score)
			{
				achivement.completed = true;
				OnAchivementCompleted(achivement);
			}
		}
	}
}
