/*
 * Pulls objects inside its trigger circle toward this transform while PowerupManager's magnet
 * powerup is active. Trigger enter and exit keep the object list. Each Update drops deactivated
 * objects, then moves each remaining one. While the powerup is inactive, the collider is off and
 * both lists are cleared.
 */
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class Magnet : MonoBehaviour {

  //
  // Fields
  //

  private Powerup powerup;
  private CircleCollider2D circleCollider2d;
  
  public float maxAcc = 35f;
  
  private BetterList<GameObject> objects = new BetterList<GameObject>();
  private BetterList<GameObject> objectsOut = new BetterList<GameObject>();

  private void Awake() {
    circleCollider2d = GetComponent<CircleCollider2D>();
  }
  
  private void Start() {
    if (PowerupManager.isActive) {
      powerup = PowerupManager.instance.magnet;
    }
  }

  private void Update() {

    if (powerup) {
      
      collider2D.enabled = powerup.isActive;
      
      if (powerup.isActive) {
        
        // Deactivated objects are gathered first and removed after the scan, so the list is not
        // changed while it is being indexed.
        for (int i = 0; i < objects.size; i++) {

          GameObject obj = objects[i];

          if (!obj.activeSelf) {
            objectsOut.Add(obj);
          }
        }

        for (int i = 0; i < objectsOut.size; i++) {
          objects.Remove(objectsOut[i]);
        }
        objectsOut.Clear();
        
        for (int i = 0; i < objects.size; i++) {
          if (circleCollider2d.radius > 0f) {
            Vector3 dir = transform.position - objects[i].transform.position;
            // The target lies 2 units past the centre on the far side, so the pull carries objects
            // through the centre toward it.
            Vector3 target = transform.position + dir.normalized * 2f;
            
            float mag = dir.magnitude;
            
            float acc = maxAcc;
            if (mag > 0f) {
              // Speed falls with distance; e.g. with maxAcc 35, an object 5 units away moves at 7
              // units/s, and within 1 unit or at zero distance it moves at 35.
              acc = maxAcc / mag;
              acc = Mathf.Min(maxAcc, acc);
            }

            objects[i].transform.position = Vector3.MoveTowards(objects[i].transform.position, target, acc * Time.deltaTime);
            
          }
        }
      } else {
        objects.Clear();
        objectsOut.Clear();
      }
      
    }


  }
  
  private void OnTriggerEnter2D(Collider2D other) {
    objects.Add(other.gameObject);
  }
  
  private void OnTriggerExit2D(Collider2D other) {
    objects.Remove(other.gameObject);
  }
}
