public enum LiveHistoryViewMode
{
    GVR_HEADSET,
    HOME_MOBILE,
    HERALD_SQUARE
}
