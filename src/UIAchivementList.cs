using UnityEngine;

public class UIAchivementList : MonoBehaviour {
  
  //
  // Fields
  //
  
  public GameObject itemPrefab;
  
  //
  // Unity Methods
  //
  
  void Start() {
    
    // Destroy old Items
    foreach (Transform child in transform) {
      // Destroy is deferred to the end of the frame, so the old children are detached below and
      // the grid no longer counts them.
      Destroy(child.gameObject);
    }
    transform.DetachChildren();
    
    // Instantiate new items
    if (itemPrefab) {
      foreach (Achivement achivement in AchivementManager.instance.achivements) {

        // AddChild puts each item under this object on its layer, where UIGrid arranges it.
        GameObject itemObj = NGUITools.AddChild(gameObject, itemPrefab);
        UIAchivementItem item = itemObj.GetComponent<UIAchivementItem>();
        
        if (item) {
          item.achivement = achivement;
        }
      }
    }
    
    // Reaarange grid
    UIGrid grid = GetComponent<UIGrid>();
    if (grid) {
      // The flag asks NGUI to reposition the grid on its next update.
      grid.repositionNow = true;
    }
  }
}
