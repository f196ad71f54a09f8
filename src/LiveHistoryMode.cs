/// <summary>
/// The parade's eras, in the live-history slider's order.
/// </summary>
public enum LiveHistoryMode
{
    ERA_1920S,
    ERA_1950S,
    ERA_1980S,
    ERA_TODAY
}
