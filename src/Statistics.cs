using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Persistent singleton with the best level score of any run, kept in ObscuredPrefs. It only
/// rises, from both completed and failed missions. Later copies destroy themselves in Awake.
/// </summary>
public class Statistics : MonoBehaviour
{
	private const string BEST_SCORE_KEY = "statistics_best_score";

	private static Statistics mInstance;
	private ObscuredInt mBestScore = 0;

	public static Statistics instance
	{
		get
		{
			return mInstance;
		}
	}

	public int bestScore
	{
		get
		{
			return mBestScore;
		}
		private set
		{
			if(value > mBestScore)
			{
				mBestScore = value;
				ObscuredPrefs.SetInt(BEST_SCORE_KEY, mBestScore);
			}
		}
	}


	void Awake()
	{
		if(!instance)
		{
			mInstance = this;
			mBestScore = ObscuredPrefs.GetInt(BEST_SCORE_KEY, 0);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}


	void OnEnable()
	{
		LevelController.OnMissionComplete += OnMissionComplete;
		LevelController.OnMissionFail += OnMissionFail;
	}


	void OnDisable()
	{
		LevelController.OnMissionComplete -= OnMissionComplete;
		LevelController.OnMissionFail -= OnMissionFail;
	}


	void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType)
	{
		bestScore = score;
	}


	void OnMissionFail(int score, LevelController.LevelFailType failType)
	{
		bestScore = score;
	}
}
