using System;
using System.IO;



namespace MyTodo
{
	#region ZipFileInfo
	/// <summary>
	/// The structure that defines what we want to know about the zip file itself.
	/// </summary>
	internal struct ZipFileInfo
	{
		/// <summary>
		/// The number of entries in this archive
		/// </summary>
		public uint EntryCount;
		/// <summary>
		/// The length of the comment at the end of the file
		/// </summary>
		public uint CommentLength;
	}
	#endregion	
	#region ZipFileEntryInfo
	/// <summary>
	/// The structure that defines what we want to know about each file stored in the zip file (called an 'entry').
	/// </summary>
	internal struct ZipFileEntryInfo
	{
		/// <summary>
		/// The last write time of the file added to the archive
		/// </summary>
		public ZipDateTimeInfo DateTime;
		/// <summary>
		/// The FAT style date/time of the file added to the archive
		/// </summary>
		public uint DosDate;
		/// <summary>
		/// Internal attributes of the file
		/// </summary>
		public uint InternalFileAttributes;
		/// <summary>
		/// External attributes of the file ie. readonly, archive etc.
		/// </summary>
		public uint ExternalFileAttributes;
	}
	#endregion
	#region ZipEntryInfo
	/// <summary>
	/// The header information stored for each file in an archive.
	/// </summary>
	internal struct ZipEntryInfo
	{
		/// <summary>
		/// DATA_VERSION. 
		/// </summary>
		public uint Version;
		/// <summary>
		/// DATA_VERSION_NEEDED.
		/// </summary>
		public uint VersionNeeded;
		/// <summary>
		/// FLAGS.
		/// </summary>
		public uint Flag;
		/// <summary>
		/// COMPRESSION_METHOD.
		/// </summary>
		public uint CompressionMethod;
		/// <summary>
		/// File's last modified date and time in MS DOS format
		/// </summary>
		public uint DosDate;
		/// <summary>
		/// CRC32 value.
		/// </summary>
		public uint Crc;
		/// <summary>
		/// Compressed file size.
		/// </summary>
		public uint CompressedSize;
		/// <summary>
		/// Uncompressed file size.
		/// </summary>
		public uint UncompressedSize;
		/// <summary>
		/// File name length.
		/// </summary>
		public uint FileNameLength;
		/// <summary>
		/// Extra field length.
		/// </summary>
		public uint ExtraFieldLength;
		/// <summary>
		/// File comment length.
		/// </summary>
		public uint CommentLength;
		/// <summary>
		/// Disk start number.
		/// </summary>
		public uint DiskStartNumber;
		/// <summary>
		/// Internal file attributes.
		/// </summary>
		public uint InternalFileAttributes;
		/// <summary>
		/// External file attributes.
		/// </summary>
		public uint ExternalFileAttributes;
		/// <summary>
		/// File's last modified date and time.
		/// </summary>
		public ZipDateTimeInfo DateTime;
	}
	#endregion	
}
