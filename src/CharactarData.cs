/// <summary>
/// A character's gear levels.
/// </summary>
public class CharactarData
{
    public int helmetLv;
    public int bootsLv;
    public int shieldLv;
}
