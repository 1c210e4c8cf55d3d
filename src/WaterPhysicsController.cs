/*
 * Requests one water splash per object entering the trigger, ignoring repeat entries of that
 * object until Clear empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterPhysicsController : MonoBehaviour {
    List<GameObject> handledObjects = new List<GameObject>();

    void OnTriggerEnter2D(Collider2D collision) {

        if (!handledObjects.Contains(collision.gameObject)) {
            handledObjects.Add(collision.gameObject);
            PlayState.GetInstance().CreateWaterSplash(collision.gameObject);
        }
    }

    public void Clear() {
        handledObjects.Clear();
    }
}
