using System;

namespace RenveRel.Samples.ShellLink
{
	/// <summary>
	/// Flags for retrieving the path of a shell link
	/// </summary>
	[
	Flags,
	]
		public enum SLGP_FLAGS : int 
	{ 
		/// <summary>
		/// SLGP_SHORTPATH
		/// </summary>
		SLGP_SHORTPATH = 1,
		/// <summary>
		/// SLGP_UNCPRIORITY
		/// </summary>
		SLGP_UNCPRIORITY = 2,
		/// <summary>
		/// SLGP_RAWPATH
		/// </summary>
		SLGP_RAWPATH = 4,
	};
}
