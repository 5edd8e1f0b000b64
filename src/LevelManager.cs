/*
 * Singleton that turns levelData into World objects in Awake and keeps every world's levels in one
 * flat list, in world order. It also drives additive scene loading. Load destroys the previous
 * level root, then a coroutine starts loading the level's scene with activation held back and
 * raises OnLevelReady. ActivateLoadedScene later releases activation, looks up the root tagged
 * "Level" and raises OnLevelActivated. The static events start as empty delegates, so they can be
 * invoked with no listeners.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour, IEnumerable {

  //
  // Delegates
  //

  public delegate void Action();
  
  //
  // Static Fields
  //

  public static Action OnLevelLoadStart = () => {};
  public static Action OnLevelReady = () => {};
  public static Action OnLevelActivated = () => {};
  public static Action<Level> OnLevelSelected = (Level) => {};

  //
  // Fields
  //

  public LevelData levelData;
  
  private static LevelManager mInstance;
  private GameObject mLevelRoot;
  /// <summary>
  /// Set by the load coroutine and read by ActivateLoadedScene, so activation must follow a load.
  /// </summary>
  private AsyncOperation mAsyncOperation;
  
  /// <summary>
  /// Levels of all worlds concatenated, so an index into this list counts across worlds.
  /// </summary>
  private List<Level> mLevels = new List<Level>();
  private List<World> mWorlds = new List<World>();


  //
  // IEnumerable implementation
  //
  
  IEnumerator IEnumerable.GetEnumerator() {
    if (mLevels != null) {
      return mLevels.GetEnumerator();
    }
    return null;
  }
  
  //
  // Properties
  //

  public Level selectedLevel { get; private set;}
  public Level currentLevel { get; private set;}

  static public bool isActive {
    get {
      return (mInstance != null);
    }
  }

  static public LevelManager instance
  {
    get {
      if (mInstance == null) {
        // Falls back to a scene search when asked before any manager's Awake has run.
        mInstance = GameObject.FindObjectOfType(typeof(LevelManager)) as LevelManager;
      }
      return mInstance;
    }
  }

  public int worldCount {
    get {
      return mWorlds.Count;
    }
  }
  
  // 
  // Methods
  //

  void Awake() {
    // A second manager destroys its own GameObject, so the level data is built once, by the
    // manager that keeps running.
    if (!mInstance || mInstance == this) {
      mInstance = this;
      LoadLevelData();
    } else {
      Destroy(gameObject);
    }
  }
  
  public void SelectLevel(Level level) {
    if (level) {
      selectedLevel = level;
      OnLevelSelected(selectedLevel);
    }
  }

  GameObject GetLevelRoot() {
    return GameObject.FindGameObjectWithTag("Level");
  }
  
  public void DisableLevel() {
    if (!mLevelRoot) {
      mLevelRoot = GetLevelRoot();
    }
    if (mLevelRoot) {
      mLevelRoot.SetActive(false);
    }
  }

  public void Unload() {
    if (currentLevel) { 
      if (!mLevelRoot) {
        mLevelRoot = GetLevelRoot();
      }
      if (mLevelRoot) {
        Destroy(mLevelRoot);
      } else {
        Debug.LogWarning("LevelManager.Unload: Could not find object with Level tag");
      }
      // currentLevel is cleared even when no root was found, so a following Load still goes ahead.
      currentLevel = null;
    }
  }
  
  public void Load(Level level) {
    
    if (!level) {
      return;
    }
    
    if (level.isLocked) {
      return;
    }
    
    // A Load made while Unity is already loading is dropped, and currentLevel stays unchanged.
    if (!Application.isLoadingLevel) {
      Unload();
      currentLevel = level;
      StartCoroutine(LoadSceneCoroutine(level.scene));
    }
  }
  
  IEnumerator LoadSceneCoroutine(string scene) {
    
    if (!Application.isLoadingLevel) {
      OnLevelLoadStart();
			Resources.UnloadUnusedAssets();
      mAsyncOperation = Application.LoadLevelAdditiveAsync(scene);
      // With activation held back, Unity's async progress stops at 0.9, so the loop waits for that
      // point and signals ready without activating the scene.
      mAsyncOperation.allowSceneActivation = false;
      while (mAsyncOperation.progress < 0.9f) {
        yield return null;
      }     
      OnLevelReady();
    }
  }
  
  public void ActivateLoadedScene() {
    mAsyncOperation.allowSceneActivation = true;
    mLevelRoot = GetLevelRoot();
    OnLevelActivated();
  }

  public World GetWorld(int index) {
    // Out-of-range indices are clamped; e.g. 7 with three worlds returns world 2.
    index = Mathf.Clamp(index, 0, worldCount - 1);
    return mWorlds[index];
  }

  public int GetLevelIndex(Level level) {
    for (int i = 0; i < mLevels.Count; i++) {
      if (level == mLevels[i]) {
        return i;
      }
    }
    return -1;
  }
  
  public int GetWorldIndexFromLevel(Level level) {
    for (int i = 0; i < mWorlds.Count; i++) {
      if (IsWorldLevel(mWorlds[i], level)) {
        return i;
      }
    }
    return -1;
  }

  public Level GetNextLevel(Level level) {
    // The last level clamps to itself, and an unknown level (index -1) maps to index 0, the first
    // level.
    int index = Mathf.Clamp(GetLevelIndex(level) + 1, 0, mLevels.Count - 1);
    return mLevels[index];
  }

  public void UnlockNext(Level level) {
    Level next = GetNextLevel(level);
    // Because the last level maps to itself, UnlockNext changes nothing at the end of the list.
    if (level != next) {
      next.isLocked = false;
    }
  }
  
  private bool IsWorldLevel(World world, Level level) {
    foreach (Level lvl in world) {
      if (lvl == level) {
        return true;
      }
    }
    return false;
  }

  private void LoadLevelData() {
    if (levelData) {
      // Each world's levels are appended right after it is built, keeping the global order world
      // by world; nothing loads when levelData is unset.
      foreach (LevelData.WorldDefinition def in levelData.worlds) {
        World world = new World(def);
        mWorlds.Add(world);
        foreach (Level lvl in world) {
          mLevels.Add(lvl);
        }
      }
    }
  }
   
   public Level this[int i] 
   {
      get { return mLevels[i]; }
   }
   
   public int Count()           
   {
      return mLevels.Count;
   }
}
