/// <summary>
/// Names the kinds of game a settings asset can hold; Outright is the only one.
/// </summary>
public enum Game_Types
{
    Outright
}
