/*
 * Holds the level objects assigned in the inspector and exposes them through a static instance set
 * in Start. The four difficulty arrays are grouped into tiers 0 to 3, from super_easy to hard.
 */
using UnityEngine;

public class Levels : MonoBehaviour
{

    public Level[] super_easy;
    public Level[] easy;
    public Level[] medium;
    public Level[] hard;

    public Level testLevel;
    public Level tutorialLevel;
    public Level emptyLevel;

    public Level firstLevel;
    public Level giftLevel;

    private Level[][] tiers;

    private static Levels g_instance;

    void Start()
    {
        // GetInstance returns null until this Start has run.
        g_instance = this;
        tiers = new Level[][]{super_easy, easy, medium, hard};
    }
       

    public static Levels GetInstance()
    {
        return g_instance;
    }

    public Level[] GetLevelsByTier(int tier)
    {
        // A tier outside 0 to 3 throws IndexOutOfRangeException.
        return tiers[tier];
    }
}
