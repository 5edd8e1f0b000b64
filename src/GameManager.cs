using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Persistent singleton for pause, quit and leaderboard; later copies destroy themselves in Awake.
/// </summary>
public class GameManager : MonoBehaviour
{
    public delegate void Action();

    public static Action OnLevelExit = delegate () { };
    public static Action<bool> OnPause = delegate (bool a) { };

    private static GameManager mInstance;
    public static bool isActive
    {
        get
        {
            return mInstance != null;
        }
    }

    public static GameManager instance
    {
        get
        {
            return mInstance;
        }
    }

    public bool adsRemoved
    {
        get
        {
            // Throws if StoreManager has no instance yet.
            return StoreManager.instance.GetPurchaseCount("remove_ads")>0;
        }
    }

    public bool paused
    {
        get;
        private set;
    }

    public string iosLeaderBoardId;
    public string androidLeaderBoardId;
    private string mLeaderBoardId;

    /// <summary>
    /// The first instance wins; the frame rate cap is set once, by that instance.
    /// </summary>
    void Awake()
    {

        if (!instance)
        {
            mInstance = this;
            Application.targetFrameRate = 60;
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    void Start()
    {
        // Each platform reports to and shows its own leaderboard.
#if UNITY_IPHONE
        mLeaderBoardId = iosLeaderBoardId;
#else
        mLeaderBoardId = androidLeaderBoardId;
#endif
    }

    void OnEnable()
    {
        GameServices.OnAutenticated += OnAutenticated;
        AchivementManager.OnAchivementCompleted += OnAchivementCompleted;
    }

    void OnDisable()
    {
        GameServices.OnAutenticated -= OnAutenticated;
        AchivementManager.OnAchivementCompleted -= OnAchivementCompleted;
    }


    public void TooglePause()
    {
        Pause(!paused);
    }

    /// <summary>
    /// Time.timeScale 0 stops Update movement that scales by deltaTime and physics, but not Update
    /// itself; audio is paused separately.
    /// </summary>
    public void Pause(bool _paused)
    {
        
        if (_paused)
        {
            Time.timeScale = 0;
            MasterAudio.PauseEverything();
        }
        else
        {
            Time.timeScale = 1;
            MasterAudio.UnpauseEverything();        
        }

        // Set before OnPause fires, so listeners reading paused see the new value.
        paused = _paused;
        OnPause(paused);
    }

    public void LevelRestart()
    {
        if (LevelController.isActive)
        {
            LevelController.instance.Restart();
        }
    }

    public void LevelExit()
    {
        OnLevelExit();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void OnRankClick()
    {
        //leader borad
        GameServices.ShowLeaderboard(mLeaderBoardId);
    }

    /// <summary>
    /// Re-submits the stored best score on each successful sign-in, so offline scores reach the
    /// leaderboard.
    /// </summary>
    void OnAutenticated(bool success)
    {
        if (success)
        {
            GameServices.ReportScore(Statistics.instance.bestScore, mLeaderBoardId);
        }
    }

    void OnAchivementCompleted(Achivement achivement)
    {
        Debug.Log(achivement.name);
    }

}
