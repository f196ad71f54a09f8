using System;

/// <summary>
/// A balloon, known by its id. Two entries with the same id are the same balloon.
/// </summary>
[Serializable]
public class BalloonData
{
    public string balloonId = Guid.NewGuid().ToString();

    public override bool Equals(object obj)
    {
        BalloonData other = obj as BalloonData;
        return other != null && other.balloonId == balloonId;
    }

    public override int GetHashCode()
    {
        return balloonId == null ? 0 : balloonId.GetHashCode();
    }
}
