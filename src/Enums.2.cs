using UnityEngine;

public enum ScorePopType
{
    AlignedLeft, AlignedCenter, AlignedRight, AlignedTop, AlignedBot 
}

/// <summary>
/// Two states only; a storm is either idle or active.
/// </summary>
public enum StormState
{
    Sleeping, Storming
}

/// <summary>
/// Title screen toggles between title and how-to-play picture.
/// </summary>
public enum TitleState
{
    ShowingTitle, ShowingExplainImg,
}
