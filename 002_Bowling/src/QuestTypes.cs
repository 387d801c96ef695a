/// <summary>
/// Quest tier codes and the online or offline quest type, each with NONE at 0.
/// </summary>
public enum QuestTier
{
    NONE = 0,
    TIER1 = 1,
    TIER2 = 2,
    TIER3 = 3,
}

public enum QuestType
{
    NONE = 0,
    OFFLINE = 1,
    ONLINE = 2,
}
