/// <summary>
/// Enumerations of game states and options. In the code shown, these select the dodo's animation,
/// the title screen phase, the jump button edge and the current scenario level.
/// </summary>
public enum BigGateState {
    Closed = 0,
    HalfOpen = 1,
    /// <summary>
    /// Open takes the value 2, following HalfOpen.
    /// </summary>
    Open
}
public enum CharacterControllerType {
    WithGravity2WaysAndJump = 0,
    NoGravity4Ways
}

public enum DirectionAppearing {
    FromEast = 0,
    FromSouth = 1,
    FromWest = 2,
    FromNorth = 3
}

public enum DodosAnimationState {
    Idle = 0, 
    Walking = 1, 
    InAir = 2
}

public enum GateState {
    Idle = 0, 
    Closing = 1, 
    Opening = 2
}

public enum JumpForce {
    Mini = 0, 
    Normal = 1, 
    Huge = 2
}

/// <summary>
/// PlayerInput.ForceUpdateForButton acts only on Down (jump press) and Up (jump release); None does
/// nothing.
/// </summary>
public enum LastState {
    None = 0,
    Down = 1,
    Up = 2
}

public enum ScenarioLevel {
    LearnBasics = 0,
    SmallJump = 1,
    GrowSnakes = 2,
    Stormy = 3,
    WaterRising = 4,
    UnderWater = 5,
    UnderWaterFlood = 6,
    UpsideDownWorld = 7,
    GateLevel = 8,
    InvisibleLevel = 9
}

public enum StormState
{
    Sleeping, Storming
}

public enum TitleState
{
    ShowingTitle, ShowingExplainImg,
}
