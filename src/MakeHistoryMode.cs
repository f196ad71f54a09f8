/// <summary>
/// The make-history slider's steps, in order.
/// </summary>
public enum MakeHistoryMode
{
    CREATE_BALLOON = 0,
    VIEW_FRIENDBALLOONS = 1,
    VIEW_MYBALLOONS = 2
}
