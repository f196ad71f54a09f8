[System.Flags]
public enum SceneViewMode
{
    LiveHistory = 1,
    MakeHistory = 2,
    MyParade = 4
}
