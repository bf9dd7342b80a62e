/*
 * Serializable holder for the words game's current level.
 */
using System;

[System.Serializable]
public class WordsGameInfo
{
    public int CurrentLevel;
}
