public enum DownloadMode
{
    Undefined,
    Download,
    Stream
}
