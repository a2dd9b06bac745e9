/// <summary>
/// The kind of scene UIInit sets up.
/// </summary>
public enum UIType
{
    Menu,
    GameMenu,
    Game,
    Annotionmode,
    Introduce,
    Control
}
