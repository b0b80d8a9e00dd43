/// <summary>
/// The screen the player is on; SceneChangeDontDestroy routes the back key by it.
/// </summary>
public enum StateType
{
    Gaming,
    Ready,
    MyIsland,
    Shop,
    AD
}
