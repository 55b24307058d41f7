/// <summary>
/// Named values for game modes, level sets, panels, home views passed to PlayAnimator, and award
/// kinds.
/// </summary>
public enum GameType
{
    CLASSIC,
    TERMINATION,
    EXPANSION,
    ROUND
}

public enum LevelConfigType
{
    Normal,
    Hard
}

public enum PanelName
{
    HomePanel,
    ChoosePanel,
    GamePanel,
    StorePanel,
    SettingPanel,
    UITips,
    Alert,
    UILoadingPanel,
    AwardPanel
}

public enum PanelType
{
    Home,
    GameModel,
    Level
}

public enum AwardType
{
    LoginInterval
}
