/// <summary>
/// Updates the popup that asked for a share or an invite once it succeeded.
/// </summary>
public delegate void UIEventHandler();
