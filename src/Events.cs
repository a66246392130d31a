/// <summary>
/// Event names for Messenger. Each value is its own name, so it matches the same event
/// broadcast or listened to by its string literal.
/// </summary>
public static class Events
{
    public const string CONGRATULATIONS_REQUESTED = "CONGRATULATIONS_REQUESTED";
    public const string DIED = "DIED";
    public const string MONEY_NOT_ENOUGH = "MONEY_NOT_ENOUGH";
    public const string PLAYER_ACTIVATED = "PLAYER_ACTIVATED";
    public const string PLAYER_DIED = "PLAYER_DIED";
    public const string SCORE_CHANGED = "SCORE_CHANGED";
    public const string SUGGEST_PURCHASE = "SUGGEST_PURCHASE";
    public const string TUTORIAL_COMPLETED = "TUTORIAL_COMPLETED";
    public const string TUTORIAL_ENTERED = "TUTORIAL_ENTERED";
    public const string WEAPON_FINISH_HANDLING_COLLISION = "WEAPON_FINISH_HANDLING_COLLISION";
    public const string WEAPON_IS_UP = "WEAPON_IS_UP";
    public const string WEAPON_REST = "WEAPON_REST";
    public const string WEAPON_START_HANDLING_COLLISION = "WEAPON_START_HANDLING_COLLISION";
    public const string WEAPON_THROWN = "WEAPON_THROWN";
}
