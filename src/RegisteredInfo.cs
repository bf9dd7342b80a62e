/*
 * Serializable registration date, stored as separate day, month and year integers.
 */
using System;

[System.Serializable]
public class RegisteredInfo
{
    public int Day;
    public int Month;
    public int Year;
}
