/*
 * Boolean settings set on a level object in the inspector, covering save variants, water, and
 * which extra object kinds the level includes.
 */
using UnityEngine;

public class Level : MonoBehaviour {

    public bool doubleSaves = false;
    public bool trippleSaves = false;
    public bool quatroSaves = false;

    public bool hasBottles = false;
    public bool hasDucks = false;


    public bool water = true;

    public bool hasFrogs = false;
    public bool hasBirds = false;

    public bool hasStars = false;
}
