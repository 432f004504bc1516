// Stand-in for the cs_Zip archive wrapper: named entries read and written as streams, kept in
// memory and loaded from or saved to a zip file through SharpZipLib.
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace cs_Zip
{
	/// <summary>
	/// A zip archive whose entries are held in memory.
	/// </summary>
	public class ZipArchive
	{
		private string m_FileName;
		// Entry names in order, and for each name a MemoryStream with its data.
		private ArrayList Names = new ArrayList();
		private Hashtable Entries = new Hashtable();

		/// <summary>
		/// Creates an empty archive that is only saved through <see cref="Save(string)"/>.
		/// </summary>
		public ZipArchive()
		{
		}

		/// <summary>
		/// Opens the archive at the given path: its entries are read when the file exists, and
		/// <see cref="Save()"/> writes the archive back there.
		/// </summary>
		public ZipArchive(string FileName)
		{
			m_FileName = FileName;
			if (!File.Exists(FileName))
				return;

			ZipFile zip = new ZipFile(FileName);
			try
			{
				foreach (ZipEntry entry in zip)
				{
					if (!entry.IsFile)
						continue;
					MemoryStream data = new MemoryStream();
					Stream input = zip.GetInputStream(entry);
					byte[] buffer = new byte[4096];
					int read;
					while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
						data.Write(buffer, 0, read);
					input.Close();
					data.Position = 0;
					Names.Add(entry.Name);
					Entries[entry.Name] = data;
				}
			}
			finally
			{
				zip.Close();
			}
		}

		/// <summary>
		/// The data stream of the named entry, positioned at its start. A missing entry is added
		/// empty, so writing to it fills it; writing to an existing entry overwrites it from the
		/// start (use <see cref="Add(string, byte[])"/> to replace it).
		/// </summary>
		public Stream this[string Name]
		{
			get
			{
				MemoryStream data = (MemoryStream)Entries[Name];
				if (data == null)
				{
					data = new MemoryStream();
					Names.Add(Name);
					Entries[Name] = data;
				}
				data.Position = 0;
				return data;
			}
		}

		/// <summary>
		/// Whether the archive holds the named entry.
		/// </summary>
		public bool Contains(string Name)
		{
			return Entries.ContainsKey(Name);
		}

		/// <summary>
		/// The names of the entries, in order.
		/// </summary>
		public string[] EntryNames
		{
			get { return (string[])Names.ToArray(typeof(string)); }
		}

		/// <summary>
		/// Adds the named entry with the given data, replacing an entry of that name.
		/// </summary>
		public void Add(string Name, byte[] Data)
		{
			if (!Entries.ContainsKey(Name))
				Names.Add(Name);
			MemoryStream data = new MemoryStream();
			data.Write(Data, 0, Data.Length);
			data.Position = 0;
			Entries[Name] = data;
		}

		/// <summary>
		/// Adds the named entry with the rest of the given stream, replacing an entry of that name.
		/// </summary>
		public void Add(string Name, Stream Data)
		{
			MemoryStream data = new MemoryStream();
			byte[] buffer = new byte[4096];
			int read;
			while ((read = Data.Read(buffer, 0, buffer.Length)) > 0)
				data.Write(buffer, 0, read);
			Add(Name, data.ToArray());
		}

		/// <summary>
		/// Writes the archive back to the file it was opened with.
		/// </summary>
		public void Save()
		{
			Save(m_FileName);
		}

		/// <summary>
		/// Writes every entry, deflated, to a new zip file at the given path.
		/// </summary>
		public void Save(string FileName)
		{
			ZipOutputStream zip = new ZipOutputStream(File.Create(FileName));
			try
			{
				foreach (string name in Names)
				{
					byte[] data = ((MemoryStream)Entries[name]).ToArray();
					ZipEntry entry = new ZipEntry(name);
					entry.DateTime = DateTime.Now;
					entry.Size = data.Length;
					zip.PutNextEntry(entry);
					zip.Write(data, 0, data.Length);
					zip.CloseEntry();
				}
				zip.Finish();
			}
			finally
			{
				zip.Close();
			}
		}

		/// <summary>
		/// Drops the entries held in memory.
		/// </summary>
		public void Close()
		{
			foreach (string name in Names)
				((MemoryStream)Entries[name]).Close();
			Names.Clear();
			Entries.Clear();
		}
	}
}
