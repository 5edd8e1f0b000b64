/*
 * Fills the name and description labels from the achievement assigned, skipping any label that is
 * unset.
 */
using UnityEngine;

public class UIAchivementItem : MonoBehaviour {
  
  //
  // Fields
  //
  
  public UILabel nameLabel;
  public UILabel descriptionLabel;
  public UISprite iconSprite;
  
  //
  // Properties
  //
  
  public Achivement achivement {
    set {
      if (nameLabel) {
        nameLabel.text = value.name;
      }
      
      if (descriptionLabel) {
        descriptionLabel.text = value.description;
      }
    }
  }
}
