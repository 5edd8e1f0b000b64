/*
 * Builds one page per world from worldItemPrefab, hands each WorldItemController its World, and
 * places the pages side by side one screen width apart. Update watches the camera aspect and
 * re-lays the pages when it changes. SelectPage centres a page chosen by index.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UICenterOnChild))]
public class LevelsScrollView : MonoBehaviour {
  
  //
  // Fields
  //

  public GameObject worldItemPrefab;
  
  private UIRoot mRoot;
  private Camera mCamera;
  private UICenterOnChild mCenterOnChild;
  private float mAspect;
  
  //
  // Methods
  //
  
  void Start() {
    
    mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
    mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    mCenterOnChild = GetComponent<UICenterOnChild>();
    
    // Without a prefab, Start returns before storing the aspect; mAspect then stays 0, so the
    // first Update still lays out any existing children.
    if (!worldItemPrefab) {
      return;
    }
    
    for (int i = 0; i < LevelManager.instance.worldCount; i++) {
      World world = LevelManager.instance.GetWorld(i);
      
      if (world) {
        GameObject itemObject = NGUITools.AddChild(gameObject, worldItemPrefab);
        WorldItemController itemController = itemObject.GetComponent<WorldItemController>();
        
        itemController.world = world;
      }
    }
    
    mAspect = mCamera.aspect;
    RepositionItems();
  }
  
  void Update() {
    if (mAspect != mCamera.aspect) {
      mAspect = mCamera.aspect;
      RepositionItems();
    }
  }
  
  private float CameraWidthUnits() {
    // Width in UIRoot units; e.g. an activeHeight of 720 at 16:9 gives 1280, putting page 2 at x
    // 2560.
    return mRoot.activeHeight * mCamera.aspect;
  }
  
  private void RepositionItems() {
    
    // The centred page is remembered before moving, so it can be centred again after the pages
    // shift.
    GameObject centered = null;
    if (mCenterOnChild) {
      centered = mCenterOnChild.centeredObject;
    }
    
    int page = 0;
    foreach (Transform child in transform) {
      child.localPosition = page * Vector3.right * CameraWidthUnits();
      page++;
    }
    
    if (mCenterOnChild && centered) {
      mCenterOnChild.CenterOn(centered.transform);
    }
  }
  
  public void SelectPage(int page) {
    if (transform.childCount > 0) {
      page = Mathf.Clamp(page, 0, transform.childCount - 1);
      Transform child = transform.GetChild(page);
      
      if (mCenterOnChild) {
        mCenterOnChild.CenterOn(child);
      }
    }
  }
}
