/// <summary>
/// The mission being played; missions are numbered from 1.
/// </summary>
public class MissionSelection
{
    public static int MissionSelect = 1;
}
