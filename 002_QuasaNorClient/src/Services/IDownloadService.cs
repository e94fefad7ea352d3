/*
 * Downloads a file to a local path, with response and progress callbacks and a ref cancel flag.
 */
using System;
using System.Net;

namespace QuasaNor.Client.Services
{
    public interface IDownloadService
    {
        string DownloadFile(string url, string localPath, Action<WebResponse> responseAction, Action<int, long, long> progress, ref bool cancel);
    }
}
