/*
 * Holds one level's progress (whether it is passed, its star count and its score) next to its
 * LevelConfig. Values come in through Init or through the properties, and each property setter
 * assigns only when the new value differs from the stored one.
 */
using Assets.Scripts.Config;
using UnityEngine;


public class Level
{
    private bool pass;
    private int starLevel;
    private int score;

    private LevelConfig localData;

    //UI data
    public Level() {

    }

    /// <summary>
    /// Writes the same fields as the property setters. LevelManager.Init sets only LocalData, so a
    /// new Level stays unpassed with zero stars and zero score until progress is applied.
    /// </summary>
    public void Init( LevelConfig config, bool pass, int starLevel, int score) {
        localData = config;
        this.pass = pass;
        this.starLevel = starLevel;
        this.score = score;
    }

    public bool Pass
    {
        get { return pass; }
        set
        {
            if (pass != value)
            {
                pass = value;
            }
        }
    }

    public int StarLevel
    {
        get { return starLevel; }
        set
        {
            if (starLevel != value)
            {
                starLevel = value;
            }
        }
    }

    public int Score
    {
        get { return score; }
        set
        {
            if (score != value)
            {
                score = value;
            }
        }
    }

    public LevelConfig LocalData
    {
        get { return localData; }
        set
        {
            if (value != localData)
            {
                localData = value;
            }
        }
    }

}
