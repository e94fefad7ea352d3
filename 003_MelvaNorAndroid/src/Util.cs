/*
 * Static helpers for the app: JSON wrappers that pass null through, a remote-path test, printing,
 * copying stored media into a picture album and emailing it, batch download start and cancel, and
 * alert popups. EmailMediaItems chains the others: it picks an album folder with
 * CreateUniqueAlbumName, copies each item into it with DownloadToGallery, and attaches the copies.
 * Both copying and emailing do nothing when read or write permission for external storage is
 * missing.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Print;
using Java.IO;
using Newtonsoft.Json;
using Noodle;
using QuasaNor.Api.Domain;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace MelvaNor.Android
{
	public static class Util
	{
		public static readonly string[] PermissionsExternal =
		{
			Manifest.Permission.ReadExternalStorage,
			Manifest.Permission.WriteExternalStorage
		};

		public const int PERMISSIONS_REQUEST_EMAIL = 0;
		public const int PERMISSIONS_REQUEST_GALLERY = 1;

		/// <summary>
		/// Null input gives null instead of JSON text.
		/// </summary>
		public static string SerializeToJsonString(this object obj)
		{
			return obj != null ? JsonConvert.SerializeObject(obj) : null;
		}

		public static T DeserializeJsonStringToObject<T>(string stringToDeserialize)
		{
			// Null input gives default(T) without calling the deserializer.
			return stringToDeserialize != null ? JsonConvert.DeserializeObject<T>(stringToDeserialize) : default(T);
		}

		public static bool IsRemoteFile(this string path)
		{
			// The check is a case-sensitive prefix test, so "https" paths also count as remote.
			return path.StartsWith("http");
		}

		public static void Print(Context context, MediaItemModel mediaItem)
		{
			var printHelper = new PrintHelper(context)
			{
				ScaleMode = PrintHelper.ScaleModeFit
			};

			// The content URI is the provider authority followed by the item's FileUrl, and the
			// item's ToString becomes the print job name.
			var uri = Uri.Parse("content://MelvaNor.Android.MelvaNorContentProvider/" + mediaItem.FileUrl);
			printHelper.PrintBitmap(mediaItem.ToString(), uri);
		}

		/// <summary>
		/// Returns the path of the copy, or null when a storage permission is missing. It throws a
		/// Java NullPointerException for a null item or an empty album path.
		/// </summary>
		public static string DownloadToGallery(MediaItemModel mediaItem, string albumPath, Context context)
		{
			if (mediaItem == null)
				throw new Java.Lang.NullPointerException("MediaItemModel can not be null!");
			if (albumPath.IsNullOrEmpty())
				throw new Java.Lang.NullPointerException("albumPath can not be null!");
			
			if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage) != Permission.Granted ||
				ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
			{
				return null;
			}

			using (var finalFolder = new File(albumPath))
			{
				finalFolder.Mkdirs();

				// The name keeps its leading slash. For example, "/data/x/img.jpg" gives
				// "/img.jpg", which File(parent, child) places inside the album folder.
				var filename = mediaItem.FileUrl.Substring(mediaItem.FileUrl.LastIndexOf("/", StringComparison.Ordinal));
				using (var outputPath = new File(finalFolder, filename))
				{
					var outputFilePath = outputPath.AbsolutePath;
					using (var output = new FileStream(outputFilePath, FileMode.OpenOrCreate))
					{
						using (var input = new FileStream(mediaItem.FileUrl, FileMode.Open))
						{
							input.CopyTo(output);
							output.Close();
							input.Close();
						}
					}

					// The media scanner broadcast makes the new file visible to gallery apps.
					var intent = new Intent(Intent.ActionMediaScannerScanFile);
					intent.SetData(Uri.FromFile(outputPath));
					Application.Context.SendBroadcast(intent);

					return outputFilePath;
				}
			}
		}

		/// <summary>
		/// Digit 0 stands for the plain name. Each existing folder raises the digit and recurses.
		/// If "42" and "42-1" exist but "42-2" does not, the result is "42-2".
		/// </summary>
		public static string CreateUniqueAlbumName(string albumName, int uniqueDigit)
		{
			bool fileExists;
			if (uniqueDigit == 0)
			{
				using (File file = new File(albumName))
				{
					fileExists = file.Exists();
				}
			}
			else
			{
				using (File file = new File(albumName + "-" + uniqueDigit))
				{
					fileExists = file.Exists();
				}
			}
			if (fileExists)
			{
				uniqueDigit++;
				return CreateUniqueAlbumName(albumName, uniqueDigit);
			}

			if (uniqueDigit == 0)
				return albumName;

			return albumName + "-" + uniqueDigit;
		}

		public static void StartDownloads(IEnumerable<MediaItemModel> mediaItems)
		{
			foreach (var mediaItem in mediaItems)
			{
				mediaItem.Download();
			}
		}

		public static void CancelDownloads(IEnumerable<MediaItemModel> mediaItems)
		{
			foreach (var mediaItem in mediaItems)
			{
				mediaItem.CancelDownload();
			}
		}

		public static void EmailMediaItems(List<MediaItemModel> mediaItems, Context context)
		{
			if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage) != Permission.Granted ||
				ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
			{
				return;
			}

			// Only stored images are sent. With none, no email is started.
			var storedImages = mediaItems.Where(mediaItem => mediaItem.MediaItem.MediaType == MediaTypeEnumDTO.Image && mediaItem.IsStored).ToList();

			if (storedImages.Count == 0)
				return;

			var intent = new Intent(Intent.ActionSendMultiple);
			intent.PutExtra(Intent.ExtraEmail, new[] { "" });
			intent.SetType("message/rfc822");			
			var uris = new List<IParcelable>();
			// The album folder sits under the public Pictures directory and is named after the
			// first image's Case.
			using (var dir = new File(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures), storedImages[0].Case.ToString()))
			{
				var uniquePath = CreateUniqueAlbumName(dir.Path, 0);

				var emailBodyText = "";

				foreach (var mediaItem in storedImages)
				{
					// An item whose copy returns null gets no attachment and no body line.
					var filepath = DownloadToGallery(mediaItem, uniquePath, context);
					if (filepath != null)
					{
						using (File file = new File(filepath))
						{
							uris.Add(Uri.FromFile(file));
						}

						if (!string.IsNullOrEmpty(mediaItem.AnnotationText))
						{
							// Each annotated item adds one line holding its index and annotation
							// text.
							emailBodyText += System.Environment.NewLine + context.GetString(Resource.String.string_email_media_file_index) + " " + mediaItem.MediaItem.Index + " - " + mediaItem.AnnotationText;
						}
					}
				}

				intent.PutExtra(Intent.ExtraText, emailBodyText);
				intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
				context.StartActivity(Intent.CreateChooser(intent, context.GetString(Resource.String.string_email_send_with)));
			}
		}

		public static void ShowPopup(string title, string message, Context context)
		{
			var alert = new AlertDialog.Builder(context);

			alert.SetTitle(title);
			alert.SetMessage(message);
			// The OK button only closes the dialog.
			alert.SetPositiveButton(context.GetString(Resource.String.string_ok), (sender, args) =>
			{
			});

			alert.Create().Show();
		}

		public static void ShowPopup(string title, string message, Context context, string positiveButtonText, string negativeButtonText, Action positiveClicked, Action negativeClicked)
		{
			var alert = new AlertDialog.Builder(context);

			alert.SetTitle(title);
			alert.SetMessage(message);
			// Each button runs its callback when clicked.
			alert.SetPositiveButton(positiveButtonText, (sender, args) =>
			{
				positiveClicked();
			});
			alert.SetNegativeButton(negativeButtonText, (sender, args) =>
			{
				negativeClicked();
			});

			alert.Create().Show();
		}
	}
}
