/*
 * Serializable save of all regions, the selected region, experience and ball counts.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class PokezInfo
{
    public int CurrentLibVersion;
    public List<MonsterRegion> AllRegions = new List<MonsterRegion>();
    /// <summary>
    /// A value of -1 matches no index in AllRegions, so no region is selected until this is set.
    /// </summary>
    public int CurrentRegion = -1;

    public int CurrentExperience;

    public int Pokeballs;
    public int Greatballs;
    public int Ultraballs;
    public int Masterballs;
}
