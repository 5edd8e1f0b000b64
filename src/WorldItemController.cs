/*
 * Builds one world's page of level buttons in a UIGrid. Assigning a world creates a
 * LevelItemController for each level and repositions the grid. The column count depends on whether
 * the camera is wider than tall; this is checked every frame and re-applied when it changes.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class WorldItemController : MonoBehaviour {

  //
  // Fields
  //
  
  public GameObject levelItemPrefab;
  public int numColumnsLandscape = 5;
  public int numColumnsPortait = 2; 
  
  private DeviceOrientation mOrientation;
  private Camera mCamera;
  private UIGrid mGrid;
  
  //
  // Properties
  //
  
  public World world {
    set {
      
      if (levelItemPrefab) {
        foreach (Level level in value) {
          GameObject itemObject = NGUITools.AddChild(gameObject, levelItemPrefab);
          LevelItemController itemController = itemObject.GetComponent<LevelItemController>();
          
          itemController.level = level;
        }
        
        mGrid.Reposition();
      }
    }
  }

  //
  // Methods
  //
  
  void Awake() {
    mGrid = GetComponent<UIGrid>();
  }
  
  void Start() {
    mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    mOrientation = GetOrientation();
    // The first layout snaps into place; later orientation changes animate.
    ArrangeFromOrientation(false); 
  }
  
  private DeviceOrientation GetOrientation() {
    if (!mCamera) { 
      // Without a camera the page is treated as landscape.
      return DeviceOrientation.LandscapeLeft;
    }
    
    // A square view counts as portrait, since width must exceed height for landscape.
    if (mCamera.pixelWidth > mCamera.pixelHeight) {
      return DeviceOrientation.LandscapeLeft;
    }
    return DeviceOrientation.Portrait;
  }
  
  void Update() {
    DeviceOrientation curOrientation = GetOrientation();
    if (mOrientation != curOrientation) {
      mOrientation = curOrientation;
      ArrangeFromOrientation(true);
    }  
  }
  
  private void ArrangeFromOrientation(bool animateSmoothly) {
    
    int maxPerLine = numColumnsPortait;
    if (mOrientation == DeviceOrientation.LandscapeLeft
       || mOrientation == DeviceOrientation.LandscapeRight) {
      maxPerLine = numColumnsLandscape;
    }
    
    mGrid.animateSmoothly = animateSmoothly;
    mGrid.maxPerLine = maxPerLine;
    // The flag has the grid re-lay on its next update using the new column count.
    mGrid.repositionNow = true;
    
  }
}
