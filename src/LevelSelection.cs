/// <summary>
/// The level being played; levels are numbered from 1.
/// </summary>
public class LevelSelection
{
    public static int LevelSelect = 1;
}
