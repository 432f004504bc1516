namespace RenveRel.Samples.ShellLink
{
	#region Using directives
	using System.Runtime.InteropServices;
	#endregion

	/// <summary>
	/// Implementing Ole-interface IPersistFile in c#.
	/// This interface was needed to create a ShellLink in c#. 
	/// The interface can be found in: ..\Program Files\Microsoft SDK\Include\objidl.h.
	///</summary>

	[
	ComImport,
	Guid("0000010B-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IPersistFile
	{
		void GetClassID(out System.Guid pClassID);
		/// <summary>
		/// PreserveSig returns the raw HRESULT, so S_FALSE (1), meaning "not dirty", comes back
		/// without raising an exception.
		/// </summary>
		[PreserveSig]
		int IsDirty();
		void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, int dwMode);
		void Save([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.Bool)]bool fRemember);
		void SaveCompleted([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
		/// <summary>
		/// The returned string pointer is owned by the caller and must be freed with CoTaskMemFree.
		/// </summary>
		void GetCurFile(out System.IntPtr ppszFileName);
	};
}
