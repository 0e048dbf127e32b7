using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// Stores files as documents of a folder, one by one in the background. A file whose content
	/// is already stored (same hash), that is too large or can't be read is reported through
	/// ShowError, which answers true to cancel the rest.
	/// </summary>
	public class Uploader
	{
		public Func<int, Folder> GetFolder;

		public Func<List<DocumentInfo>> GetExistingDocuments;

		public Func<int, int, string, bool> ReportProgress;

		public Action<DocumentInfo, byte[], Func<int, int, bool>> SaveDocument;

		public Func<string, bool> ShowError;

		public Task Upload(Folder folder, List<string> files)
		{
			Condition.ArgumentIsNotNull(folder, nameof(folder));
			Condition.ArgumentIsNotNull(files, nameof(files));

			var toUpload = files.ToArray();
			return Task.Factory.StartNew(() =>
			{
				// The folder is read again, so that a folder deleted meanwhile stops the upload.
				if (GetFolder(folder.Id) == null)
				{
					ShowError(string.Format("Der Ordner \"{0}\" ist nicht mehr vorhanden.", folder.Name));
					return;
				}

				var hashes = new HashSet<string>(GetExistingDocuments().Select(d => d.Hash));
				for (var i = 0; i < toUpload.Length; i++)
				{
					var file = toUpload[i];
					var name = Path.GetFileName(file);
					if (ReportProgress != null && ReportProgress(i, toUpload.Length, name))
					{
						return;
					}

					string error;
					var data = Read(file, out error);
					string hash = null;
					if (data != null)
					{
						hash = GetHash(data);
						if (hashes.Contains(hash))
						{
							error = string.Format("Das Dokument \"{0}\" ist bereits gespeichert.", name);
						}
					}

					if (error != null)
					{
						if (ShowError(error))
						{
							return;
						}
						continue;
					}

					var document = new DocumentInfo
					{
						Folder = folder.Id,
						Name = Util.ToValidFileName(name),
						Hash = hash,
						Size = data.Length,
					};
					SaveDocument(document, data, null);
					hashes.Add(hash);
				}

				ReportProgress?.Invoke(toUpload.Length, toUpload.Length, string.Empty);
			});
		}

		public static string GetHash(byte[] data)
		{
			using (var sha = SHA1.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", string.Empty);
			}
		}

		private static byte[] Read(string file, out string error)
		{
			error = null;
			try
			{
				var info = new FileInfo(file);
				if (info.Length > Constants.MAX_SIZE)
				{
					error = string.Format("Das Dokument \"{0}\" ist größer als {1} Bytes.", info.Name, Constants.MAX_SIZE);
					return null;
				}
				return File.ReadAllBytes(file);
			}
			catch (Exception e)
			{
				error = string.Format("Die Datei \"{0}\" kann nicht gelesen werden: {1}", file, e.Message);
				return null;
			}
		}
	}
}
