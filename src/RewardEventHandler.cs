/// <summary>
/// Pays a reward; handed to FacebookManager's share and invite calls.
/// </summary>
public delegate void RewardEventHandler();
