/// <summary>
/// Holds the game's name in a public static field that can be changed.
/// </summary>
public static class Game
{
    public static string Name = "ResolutionControllerTest";
}
