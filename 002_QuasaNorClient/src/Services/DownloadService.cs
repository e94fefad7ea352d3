/*
 * Streams a URL into a local file in 1 MiB chunks inside a NoSleepSession and reports percentage
 * and byte counts after each chunk. The expected size comes from the MediaItemLength response
 * header. A missing file extension comes from the MediaExtension header. A caller stops the
 * transfer by setting the ref cancel flag, for example from the progress callback. The partial
 * file is then deleted, as it is after any failure.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Net;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Network;
using QuasaNor.Client.FileSystem;

namespace QuasaNor.Client.Services
{
	public class DownloadService : IDownloadService
	{
		private const int BufferSize = 1024 * 1024;

		public string DownloadFile (string url, string localPath, Action<WebResponse> responseAction, Action<int, long, long> progress, ref bool cancel)
		{
			// Any value cancel held before the call is discarded. Only changes made while chunks
			// are being read count.
			cancel = false;

			using (new NoSleepSession ()) {
				bool wasCancelled = false;
				var request = (HttpWebRequest)WebRequest.Create (url);

				var buffer = new byte[BufferSize];

				var destinationPath = localPath;

				try {
					using (var response = request.GetResponse ()) {
						if (responseAction != null)
							responseAction (response);

						Int64 totalBytes;

						try {
							totalBytes = Int64.Parse (response.Headers ["MediaItemLength"]);
						} catch (Exception) {
							throw new NotImplementedException ("Get the total size some other way!");
						}

						// The header value is appended as-is, so localPath "abc" with ".mp4"
						// becomes "abc.mp4". Any failure here surfaces as one generic exception.
						if (string.IsNullOrEmpty (Path.GetExtension (localPath))) {
							string extension = null;

							try {
								extension = response.Headers ["MediaExtension"];
								if (string.IsNullOrEmpty (extension))
									throw new Exception ("The header was present, but it was empty.");
								if (extension.IndexOfAny (Path.GetInvalidFileNameChars ()) >= 0
									|| extension.IndexOf (Path.DirectorySeparatorChar) >= 0
									|| extension.IndexOf (Path.AltDirectorySeparatorChar) >= 0)
									throw new Exception ("The header was present, but it isn't a valid file extension.");
							} catch (Exception) {
								throw new Exception ("localPath didn't provide an extension and we couldn't infer would through custom HTTP headers.");
							}

							destinationPath = destinationPath + extension;
						}

						if (File.Exists (destinationPath))
							File.Delete (destinationPath);

						long totalBytesRead = 0;

						using (var stream = response.GetResponseStream ()) {
							using (var fileStream = new FileStream (destinationPath, FileMode.Create, FileAccess.Write)) {
								int bytesRead;

								while ((bytesRead = stream.Read (buffer, 0, buffer.Length)) > 0) {
									totalBytesRead += bytesRead;

									// Computed in double, so 2,500,000 of 10,000,000 bytes gives
									// 25.
									int percentage = (int)((double)totalBytesRead * 100 / totalBytes);

									fileStream.Write (buffer, 0, bytesRead);

									if (progress != null)
										progress (percentage, totalBytesRead, totalBytes);

									// The flag is checked after the chunk is written, so one more
									// chunk reaches disk before the loop stops.
									if (cancel) {
										wasCancelled = true;

										break;
									}
								}
							}
						}

						// A transfer that is too short or too long throws here, and the catch
						// below then deletes the file.
						if (!cancel && totalBytes != totalBytesRead)
							throw new Exception ("The number of bytes read doesn't match the number of bytes excepted for the file");
					}
				} catch (Exception) {
					if (File.Exists (destinationPath))
						File.Delete (destinationPath);

					throw;
				}

				// After a cancel the file is deleted but its path is still returned, so callers
				// must check that the file exists.
				if (wasCancelled && File.Exists (destinationPath)) {
					File.Delete (destinationPath);
				}

				return destinationPath;
			}
		}
	}
}
