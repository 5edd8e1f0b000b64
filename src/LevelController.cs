/*
 * Scene-level singleton that tracks a run's score and eaten-animal counts and steps the level flow
 * through a PlayMakerFSM. It subscribes in OnEnable to static events from enemies, the player,
 * score elements and GameManager. Each handler either bumps a counter, whose setter re-broadcasts
 * mission progress, or sends an FSM event. FSM state methods such as OnCompleteEnter and
 * OnFailEnter save results to the current Level, unlock the next one and raise OnMissionComplete
 * or OnMissionFail. Restart only sends OnRestart to the FSM, while DoRestart is the method that
 * zeroes the counters and raises OnLevelRestart.
 */
using UnityEngine;
using MovementEffects;

using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(PlayMakerFSM))]
public class LevelController : MonoBehaviour
{

    public delegate void Action();

    public static Action OnLevelRestart = delegate () { };
    public static System.Action<int, int, LevelSuccessType> OnMissionComplete = delegate (int a, int b, LevelSuccessType c) { };
    public static System.Action<int, LevelFailType> OnMissionFail = delegate (int a, LevelFailType b) { };
    public static System.Action<int> OnScoreUpdated = delegate (int a) { };
    public static System.Action<int, int> OnMissionObjectiveScoreUpdated = delegate (int a, int b) { };

    public enum LevelFailType
    {
        MissionIncomplete,//no mission complete but still lives (before that always died)
        PlayerDie//died
    }

    /// <summary>
    /// Tells listeners whether this completion was the first, raised the number of targets reached,
    /// or did neither.
    /// </summary>
    public enum LevelSuccessType
    {
        NoChange,
        First,
        Improve
    }

    public int score
    {
        get
        {
            return mScore;
        }
        private set
        {
            mScore = value;
            LevelController.OnScoreUpdated(value);
            // A Score mission's progress is the score itself.
            UpdateMissionScore();
        }
    }

    public int rats
    {
        get
        {
            return mRats;
        }
        private set
        {
            mRats = value;
            UpdateMissionScore();
        }
    }

    public int pigeons
    {
        get
        {
            return mPigeons;
        }
        private set
        {
            mPigeons = value;
            UpdateMissionScore();
        }
    }

    public int fish
    {
        get
        {
            return mFish;
        }
        private set
        {
            mFish = value;
            UpdateMissionScore();
        }
    }

    public int dogs
    {
        get
        {
            return mDogs;
        }
        private set
        {
            mDogs = value;
            UpdateMissionScore();
        }
    }

    /// <summary>
    /// Animals missions count rats and pigeons only, not fish or dogs.
    /// </summary>
    public int animals
    {
        get
        {
            return rats + pigeons;
        }
    }

    public int currentMissionScore
    {
        get
        {

            // Picks the counter that matches the current level's mission type, and AllFish and
            // AllPigeons reuse the fish and pigeon counters. The value stays 0 with no
            // LevelManager, no current level, or a Survive mission.
            int value = 0;
            if (LevelManager.isActive)
            {
                var level = LevelManager.instance.currentLevel;
                if (level)
                {
                    if (level.missionType == LevelData.MissionType.Score)
                    {
                        value = score;
                    }
                    else if (level.missionType == LevelData.MissionType.Rats)
                    {
                        value = rats;
                    }
                    else if (level.missionType == LevelData.MissionType.Pigeons)
                    {
                        value = pigeons;
                    }
                    else if (level.missionType == LevelData.MissionType.Fish)
                    {
                        value = fish;
                    }
                    else if (level.missionType == LevelData.MissionType.Dogs)
                    {
                        value = dogs;
                    }
                    else if (level.missionType == LevelData.MissionType.Animals)
                    {
                        value = animals;
                    }
                    else if (level.missionType == LevelData.MissionType.AllFish)
                    {
                        value = fish;
                    }
                    else if (level.missionType == LevelData.MissionType.AllPigeons)
                    {
                        value = pigeons;
                    }
                }
            }
            
            return value;
        }
    }

    public int currentMissionScoreTarget
    {

        get
        {

            int value = 0;
            // Returns the first target above the current mission score, or the last target once
            // all are reached. For example, targets 10, 20 and 30 give 20 at a score of 15 and 30
            // at a score of 35; no targets give 0.
            int currentScore = currentMissionScore;

            if (LevelManager.isActive)
            {

                var level = LevelManager.instance.currentLevel;

                if (level && level.missionTarget.Length > 0)
                {
                    for (int i = 0; i < level.missionTarget.Length; i++)
                    {
                        if (currentScore < level.missionTarget[i])
                        {
                            return level.missionTarget[i];
                        }
                        value = level.missionTarget[i];
                    }
                }
            }

            return value;
        }

    }

    private int mRats;
    private int mPigeons;
    private int mFish;
    private int mDogs;

    /// <summary>
    /// Obscured in memory, while the animal counters are plain ints.
    /// </summary>
    private ObscuredInt mScore = 0;

    private PlayMakerFSM mFsm;

    private static LevelController mInstance;
    public static bool isActive
    {
        get
        {
            return mInstance != null;
        }
    }

    public static LevelController instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        // The first instance wins. Later copies destroy their whole GameObject, so anything else
        // on it goes too.
        if (!instance)
        {
            mInstance = this;
            mFsm = GetComponent<PlayMakerFSM>();            
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    void Start()
    {

        // Assigning through the setters rather than the fields raises OnScoreUpdated and mission
        // progress, so listeners see the zeroed values.
        score = 0;
        rats = 0;
        pigeons = 0;
        dogs = 0;
        fish = 0;
    }

    void Unload()
    {
        if (LevelManager.isActive)
        {
            LevelManager.instance.DisableLevel();
        }
    }

    void UpdateMissionScore()
    {
        LevelController.OnMissionObjectiveScoreUpdated(currentMissionScore, currentMissionScoreTarget);
    }

    void DoRestart()
    {
        // Start only resets the counters, so it doubles as the reset here. OnLevelRestart then
        // lets listeners such as the dogs reinitialise themselves.
        Start();
        LevelController.OnLevelRestart();
        System.GC.Collect();
    }

    public void Restart()
    {
        // Resets nothing itself; it only sends OnRestart to the FSM.
        mFsm.SendEvent("OnRestart");
    }

    void OnEnable()
    {
        GameManager.OnLevelExit += OnExit;
        ScoreElement.OnScore += OnScore;
        PlayerController.OnWakeUp += OnWakeUp;
        PlayerController.OnHit += OnHit;
        PlayerController.OnDie += OnPlayerDie;
        PigeonController.OnEaten += OnPigeonEaten;
        RatController.OnEaten += OnRatEaten;
        DogController.OnEaten += OnDogEaten;
        FishController.OnEaten += OnFishEaten;
    }

    void OnDisable()
    {
        GameManager.OnLevelExit -= OnExit;
        ScoreElement.OnScore -= OnScore;
        PlayerController.OnWakeUp -= OnWakeUp;
        PlayerController.OnHit -= OnHit;
        PlayerController.OnDie -= OnPlayerDie;
        PigeonController.OnEaten -= OnPigeonEaten;
        RatController.OnEaten -= OnRatEaten;
        DogController.OnEaten -= OnDogEaten;
        FishController.OnEaten -= OnFishEaten;
    }

    void OnDestroy()
    {
        //kills the tween refered by the string;
        Holoville.HOTween.HOTween.Kill("CameraStart");
    }

    void OnExit()
    {
        mFsm.SendEvent("OnExit");
    }

    void OnWakeUp()
    {
        mFsm.SendEvent("OnWakeUp");
    }

    void OnHit(Vector3 hitPosition)
    {
        // Any player hit stops the music playlist; the hit position is not used.
        MasterAudio.StopPlaylist();
    }

    void OnScore(ScoreElement element)
    {
        // Goes through the score setter, so each scored element also raises OnScoreUpdated and
        // mission progress.
        score += element.scoreValue;
    }

    void OnPigeonEaten()
    {
        // Each increment goes through its setter and re-broadcasts mission progress.
        pigeons++;
    }

    void OnRatEaten()
    {
        rats++;
    }

    void OnDogEaten()
    {
        dogs++;
    }

    void OnFishEaten()
    {
        fish++;
    }

    void OnPlayerDie()
    {
        OnFailed();
    }

    void OnFailed()
    {
        mFsm.SendEvent("OnFail");
    }

    void OnFailEnter()
    {
        MasterAudio.StopPlaylist();
        MasterAudio.PlaySound("breaking_glass");

        // This state reports deaths only, with the run's score. MissionIncomplete comes from
        // OnCompleteEnter instead.
        LevelController.OnMissionFail(score, LevelFailType.PlayerDie);

        // Without a GameManager, the FSM is sent straight back to OnRestart.
        if (!GameManager.isActive)
        {
            Restart();
        }
    }

    void OnComplete()
    {
        mFsm.SendEvent("OnComplete");
    }

    void OnCompleteEnter()
    {
        MasterAudio.StopPlaylist();
        
        if (GameManager.isActive)
        {
            var level = LevelManager.instance.currentLevel;

            if (level)
            {
                LevelSuccessType successType = LevelSuccessType.NoChange;
                // Completion and the qualitative score are read before the assignments below,
                // because those setters update them and the success type compares old values with
                // new ones.
                bool wasCompleted = level.isCompleted;
                int lastScore = level.qualitativeScore;

                // The setter keeps the higher of this run's score and the saved best.
                level.score = score;
                level.missionScore = currentMissionScore;

                // For example, a first clear that reaches one of three targets gives First. A
                // later run that reaches two gives Improve, and a run that matches or falls below
                // the best gives NoChange.
                if(!wasCompleted && level.isCompleted)
                {
                    successType = LevelSuccessType.First;
                }
                else if(lastScore<level.qualitativeScore)
                {
                    successType = LevelSuccessType.Improve;
                }

                // This run's own count of targets reached decides win or loss, whatever the saved
                // best is. Zero means MissionIncomplete, and a level with no targets always wins.
                var missionScore = level.CalculateQualitativeScore(currentMissionScore);

                if (missionScore > 0)
                {
                    // UnlockNext runs on every win, not only the first.
                    LevelManager.instance.UnlockNext(level);
                    MasterAudio.PlaySound("win");
                    LevelController.OnMissionComplete(score, missionScore, successType);
                }
                else
                {
                    MasterAudio.PlaySound("game_over");
                    LevelController.OnMissionFail(score, LevelFailType.MissionIncomplete);
                }
            }
        }
        else
        {
            // Without a GameManager, nothing is saved and the level restarts at once.
            Restart();
        }
    }

}
