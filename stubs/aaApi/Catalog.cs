// Stand-in for the document server's own records (part of the aaApi stand-in): what a folder tree
// on this machine cannot hold by itself. One catalog file sits in each datasource folder and is
// brought in line with the folders and files found there each time a user logs in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace DocumentServer
{
	public class CatalogFolder
	{
		public int Id;
		public int ParentId;
		public Guid Guid;
		public string Name;
	}

	public class CatalogDocument
	{
		public int Id;
		public int FolderId;
		public Guid Guid;
		public string Name;
		public string FileName;
		public string Description;
		public int ApplicationId;
		public string CheckedOutBy;
		public string SpatialLocation;
		public string SpatialReference;
	}

	public class CatalogSetMember
	{
		public int Id;
		public int FolderId;
		public int DocumentId;
		public int Type;
	}

	public class CatalogSet
	{
		public int Id;
		public int MasterFolderId;
		public int MasterDocumentId;
		public List<CatalogSetMember> Members = new List<CatalogSetMember>();
	}

	public class Catalog
	{
		public const string FileName = ".catalog.xml";

		public int NextId = 1;
		public List<CatalogFolder> Folders = new List<CatalogFolder>();
		public List<CatalogDocument> Documents = new List<CatalogDocument>();
		public List<CatalogSet> Sets = new List<CatalogSet>();

		[XmlIgnore]
		public string Directory;

		public static Catalog Load(string directory)
		{
			Catalog catalog;
			string path = Path.Combine(directory, FileName);
			if (File.Exists(path))
			{
				using (FileStream stream = File.OpenRead(path))
					catalog = (Catalog)new XmlSerializer(typeof(Catalog)).Deserialize(stream);
			}
			else
			{
				catalog = new Catalog();
			}
			catalog.Directory = directory;
			catalog.Synchronize();
			return catalog;
		}

		public void Save()
		{
			using (FileStream stream = File.Create(Path.Combine(Directory, FileName)))
				new XmlSerializer(typeof(Catalog)).Serialize(stream, this);
		}

		public CatalogFolder Folder(int id)
		{
			return Folders.FirstOrDefault(f => f.Id == id);
		}

		public CatalogDocument Document(int folderId, int id)
		{
			return Documents.FirstOrDefault(d => d.Id == id && (folderId == 0 || d.FolderId == folderId));
		}

		public CatalogSet SetOfMaster(int folderId, int documentId)
		{
			return Sets.FirstOrDefault(s => s.MasterFolderId == folderId && s.MasterDocumentId == documentId);
		}

		/// <summary>
		/// The folder's path below the datasource, with backslashes; empty for the datasource itself.
		/// </summary>
		public string NamePath(int folderId)
		{
			CatalogFolder folder = Folder(folderId);
			if (folder == null)
				return string.Empty;
			string parent = NamePath(folder.ParentId);
			return parent.Length == 0 ? folder.Name : parent + "\\" + folder.Name;
		}

		public string FolderDirectory(int folderId)
		{
			string path = NamePath(folderId);
			return path.Length == 0 ? Directory : Path.Combine(Directory, Path.Combine(path.Split('\\')));
		}

		public string DocumentFile(CatalogDocument document)
		{
			return Path.Combine(FolderDirectory(document.FolderId), document.FileName);
		}

		public CatalogFolder AddFolder(int parentId, string name)
		{
			CatalogFolder folder = new CatalogFolder { Id = NextId++, ParentId = parentId, Guid = Guid.NewGuid(), Name = name };
			Folders.Add(folder);
			return folder;
		}

		public CatalogDocument AddDocument(int folderId, string fileName)
		{
			CatalogDocument document = new CatalogDocument { Id = NextId++, FolderId = folderId, Guid = Guid.NewGuid(), Name = fileName, FileName = fileName, Description = fileName };
			Documents.Add(document);
			return document;
		}

		/// <summary>
		/// Adds the folders and files that appeared in the datasource folder since the last look, and
		/// drops the records of those that are gone. Names starting with a dot are the server's own.
		/// </summary>
		private void Synchronize()
		{
			Folders.RemoveAll(f => !System.IO.Directory.Exists(FolderDirectory(f.Id)) || (f.ParentId != 0 && Folder(f.ParentId) == null));
			Documents.RemoveAll(d => Folder(d.FolderId) == null || !File.Exists(DocumentFile(d)));
			foreach (CatalogSet set in Sets)
				set.Members.RemoveAll(m => Document(m.FolderId, m.DocumentId) == null);
			Sets.RemoveAll(s => Document(s.MasterFolderId, s.MasterDocumentId) == null);
			SynchronizeFolder(0);
			Save();
		}

		private void SynchronizeFolder(int folderId)
		{
			string directory = FolderDirectory(folderId);
			foreach (string subdirectory in System.IO.Directory.GetDirectories(directory))
			{
				string name = Path.GetFileName(subdirectory);
				if (name.StartsWith("."))
					continue;
				CatalogFolder folder = Folders.FirstOrDefault(f => f.ParentId == folderId && f.Name == name) ?? AddFolder(folderId, name);
				SynchronizeFolder(folder.Id);
			}
			if (folderId == 0)
				return;
			foreach (string file in System.IO.Directory.GetFiles(directory))
			{
				string fileName = Path.GetFileName(file);
				if (!fileName.StartsWith(".") && !Documents.Any(d => d.FolderId == folderId && d.FileName == fileName))
					AddDocument(folderId, fileName);
			}
		}
	}
}
