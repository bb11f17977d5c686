/// <summary>
/// Eight scene kinds, Menu 0, the default, through Papercraft 7.
/// </summary>
public enum SceneType
{
    Menu, Level, Depot, Puzzle, Achievements, About, BrilaTor, Papercraft
}
