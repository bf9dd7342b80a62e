/*
 * Serializable record of one monster: its identifiers, capture count, evolution data, unlock
 * score, type and size.
 */
using System;

[System.Serializable]
public class Monster
{
    public string Id;
    public string Name;
    public int Captured;
    public int EvolutionState;
    public string EvolutionsID;
    public string MaxEvolutionsID;
    public int ScoreToUnlock;
    public string Type;
    public int Size;
}
