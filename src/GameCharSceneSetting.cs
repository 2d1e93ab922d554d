/// <summary>
/// The character and daily reward settings, kept in the code so that no scene has to hold them.
/// </summary>
public class GameCharSceneSetting
{
    private static GameCharSceneSetting _setting = new GameCharSceneSetting();

    private GameCharSceneInfo _info = new GameCharSceneInfo();

    public static GameCharSceneSetting GetGameCharSceneSetting()
    {
        return _setting;
    }

    public GameCharSceneInfo getGameCharSceneInfo()
    {
        return _info;
    }
}

public class GameCharSceneInfo
{
    // The character a new player has.
    public string ownedChar = "penguin";

    // The daily bonus awards these in turn.
    public DailyRewardMapping[] dailyRewardMappings = new DailyRewardMapping[] {
        new DailyRewardMapping("Resurrect"),
        new DailyRewardMapping("Ahead1000"),
        new DailyRewardMapping("Ahead2500"),
        new DailyRewardMapping("helmet"),
        new DailyRewardMapping("shield"),
        new DailyRewardMapping("boots"),
        new DailyRewardMapping("character")
    };
}

public class DailyRewardMapping
{
    public string item;

    public DailyRewardMapping(string item)
    {
        this.item = item;
    }
}
