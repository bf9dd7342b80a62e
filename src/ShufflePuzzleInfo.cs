/*
 * Serializable shuffle-puzzle progress: the level and episode to load, the current level, and five
 * tier levels.
 */
using System;

[System.Serializable]
public class ShufflePuzzleInfo
{
    public int LevelNrToLoad;
    public int EpisodeNrToLoad;
    public int CurrentLevel;

    public int BronzeLevel;
    public int SilverLevel;
    public int GoldLevel;
    public int PlatinumLevel;
    public int MasterLevel;
}
