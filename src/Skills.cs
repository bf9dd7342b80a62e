/*
 * Serializable magic skill state: level, current experience, and experience needed to level up.
 */
using System;

[System.Serializable]
public class Skills
{
    public int MagicLevel;
    public int CurrentMagicExperience;
    public int TotalMagicExperienceForLevelup;
}
