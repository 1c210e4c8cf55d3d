/*
 * Holds one per-object flag, forbidParsingChildren, which is true unless changed in the inspector.
 */
using UnityEngine;

public class LevelObjectSettings : MonoBehaviour {

    public bool forbidParsingChildren = true;
}
