/*
 * Serializable region that groups its monsters with that region's capture totals.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class MonsterRegion
{
    public string RegionName;
    public int TotalToCapture;
    public int Captured;
    public List<Monster> RegionMonsters;
}
