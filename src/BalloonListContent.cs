/// <summary>
/// What a balloon list entry shows.
/// </summary>
public class BalloonListContent
{
    public BalloonData m_data;
    public bool isOwned;
}
