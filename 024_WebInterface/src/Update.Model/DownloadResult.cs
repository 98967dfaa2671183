namespace Update.Model
{
    public enum DownloadResult
    {
        DownloadIsInterrupted
    }
}
