/*
 * Streams an HTTP download into a fresh temporary file and reports progress as a percentage while
 * copying.
 */
using System.IO;
using System.Net.Http;

namespace PraxisApp.Utils;

public static class FileDownloader
{
    /// <summary>
    /// Downloads the url into a new temporary file, reporting the progress from 0 to 100, and returns
    /// the file's path.
    /// </summary>
    public static async Task<string> DownloadToTempAsync(string url, IProgress<double> progress)
    {
        using var client = new HttpClient();
        // ResponseHeadersRead returns once the headers arrive, so the body is copied in chunks
        // instead of being buffered in memory first.
        using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
        // A non-success status throws here, before any temporary file is created.
        response.EnsureSuccessStatusCode();

        var total = response.Content.Headers.ContentLength;
        var path = Path.GetTempFileName();
        await using var source = await response.Content.ReadAsStreamAsync();
        await using var target = File.Create(path);

        progress.Report(0);
        var buffer = new byte[81920];
        long received = 0;
        int read;
        while ((read = await source.ReadAsync(buffer)) > 0)
        {
            await target.WriteAsync(buffer.AsMemory(0, read));
            received += read;
            // Without a Content-Length, only 0 and 100 are reported. With 200000 bytes, a full
            // first 81920-byte read reports 40.96.
            if (total > 0)
                progress.Report(received * 100.0 / total.Value);
        }

        progress.Report(100);
        return path;
    }
}
