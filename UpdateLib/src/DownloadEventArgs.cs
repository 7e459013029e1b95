/*
 * Carries the download progress percentage and the saved update package path to HttpHelper event
 * subscribers.
 */
using System;

namespace UpdateLib
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public int CurrentValue { get; set; }
    }

    public class DownloadCompleteEventArgs : EventArgs
    {
        public String UpdatePackPath { get; set; }
    }
}
