public enum MyParadeMode
{
    BalloonCapture,
    Parade
}
