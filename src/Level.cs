/*
 * Runtime view of one level definition, with progress persisted in ObscuredPrefs under keys built
 * from the level id. The constructor copies the definition and loads the saved values. Score and
 * qualitativeScore only ever rise. Setting missionScore turns a raw mission result into the number
 * of targets reached and marks the level completed.
 */
using BaseGameData;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Level
{
    private ObscuredBool mObscuredLocked;
    private ObscuredBool mObscuredCompleted;
    private ObscuredInt mObscuredScore = 0;
    private ObscuredInt mObscuredQualitativeScore = 0;

    public Level(LevelData.LevelDefinition definition)
    {
        id = definition.id;
        name = definition.name;
        scene = definition.scene;
        missionType = definition.missionType;
        missionTarget = definition.missionTarget;

        // Loading goes through the setters, so positive saved scores are written back to prefs
        // again. isLocked falls back to the definition's locked flag when nothing is saved.
        score = ObscuredPrefs.GetInt(GetScoreKey(), 0);
        qualitativeScore = ObscuredPrefs.GetInt(GetQualitativeScoreKey(), 0);
        isLocked = ObscuredPrefs.GetBool(GetLockedKey(), definition.locked);
        isCompleted = ObscuredPrefs.GetBool(GetCompletedKey(), false);
    }

    public string id { get; private set; }
    public string name { get; private set; }
    public string scene { get; private set; }
    public LevelData.MissionType missionType { get; private set; }
    public int[] missionTarget { get; private set; }

    public int score
    {
        get
        {
            return mObscuredScore;
        }
        set
        {
            // Keeps the best score: a lower or equal value is ignored and not saved.
            if (value > mObscuredScore)
            {
                mObscuredScore = value;
                ObscuredPrefs.SetInt(GetScoreKey(), mObscuredScore);
            }
        }
    }

    public int qualitativeScore
    {
        get
        {
            return mObscuredQualitativeScore;
        }
        private set
        {
            if (value > mObscuredQualitativeScore)
            {
                mObscuredQualitativeScore = value;
                ObscuredPrefs.SetInt(GetQualitativeScoreKey(), mObscuredQualitativeScore);
            }
        }
    }

    public bool isLocked
    {
        get
        {
            return mObscuredLocked;
        }
        set
        {
            mObscuredLocked = value;
            ObscuredPrefs.SetBool(GetLockedKey(), mObscuredLocked);
        }
    }

    public bool isCompleted
    {
        get
        {
            return mObscuredCompleted;
        }
        private set
        {
            mObscuredCompleted = value;
            ObscuredPrefs.SetBool(GetCompletedKey(), mObscuredCompleted);
        }
    }

    public int missionScore
    {
        set
        {
            var levelQualitativeScore = CalculateQualitativeScore(value);

            if (levelQualitativeScore > qualitativeScore)
            {
                qualitativeScore = levelQualitativeScore;
            }            

            // Completion sticks once any target has been reached, because nothing here sets it
            // back to false.
            if (qualitativeScore > 0)
                isCompleted = true;
        }
    }

    public int CalculateQualitativeScore(int _missionScore)
    {
        // With no targets, any result counts as one. Otherwise the result is the count of targets
        // reached; for example, targets 10, 20 and 30 with a score of 25 give 2.
        if (missionTarget.Length == 0)
            return 1;

        int count = 0;
        for (int i = 0; i < missionTarget.Length; i++)
        {
            if (_missionScore >= missionTarget[i])
                count++;
        }

        return count;
    }

    string GetScoreKey()
    {
        // Keys embed the id, so two levels sharing an id share saved progress.
        return "level_" + id + "_score";
    }
    string GetQualitativeScoreKey()
    {
        return "level_" + id + "_qualitative_score";
    }
    string GetLockedKey()
    {
        return "level_" + id + "_locked";
    }
    string GetCompletedKey()
    {
        return "level_" + id + "_completed";
    }

    /// <summary>
    /// Lets callers write if (level) as a null check.
    /// </summary>
    public static implicit operator bool(Level o)
    {
        return o != null;
    }
}
