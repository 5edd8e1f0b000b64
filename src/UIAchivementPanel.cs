/*
 * While enabled, each completed achievement puts its name in the title label and sends "OnShow" to
 * the notification FSM.
 */
using UnityEngine;

public class UIAchivementPanel : MonoBehaviour
{
  public PlayMakerFSM notification;

  public UILabel notificationTitle;

  private void OnEnable()
  {
    AchivementManager.OnAchivementCompleted += OnAchivementCompleted;
  }

  private void OnDisable()
  {
    AchivementManager.OnAchivementCompleted -= OnAchivementCompleted;
  }

  private void OnAchivementCompleted(Achivement achivement)
  {
    if (notificationTitle)
    {
      notificationTitle.text = achivement.name;
    }

    if (notification)
    {
      notification.SendEvent("OnShow");
    } 
  }
}
