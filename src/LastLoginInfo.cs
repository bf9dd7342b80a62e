/*
 * Serializable record of the last login time, stored as plain integers.
 */
using System;

[System.Serializable]
public class LastLoginInfo
{
    public int Day;
    public int Month;
    public int Year;
    public int Hour;
    public int Minute;
}
