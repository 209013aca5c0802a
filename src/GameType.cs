/// <summary>
/// Lists three game modes; Levels keys the best-score pref name by them.
/// </summary>
public enum GameType
{
    CollectedItem,
    LimitedFuel,
    Checkpoints
}
