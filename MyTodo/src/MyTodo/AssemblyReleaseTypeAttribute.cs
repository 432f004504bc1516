using System;

namespace MyTodo
{
	/// <summary>
	/// Sets the release type e.g. "internal"
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class AssemblyReleaseTypeAttribute : System.Attribute
	{
		string _strReleaseType;

		/// <summary>
		/// Applies once per assembly. ReleaseType returns the constructor string unchanged.
		/// </summary>
		public AssemblyReleaseTypeAttribute(string ReleaseType)
		{
			_strReleaseType = ReleaseType;
		}

		public virtual string ReleaseType
		{
			get
			{
				return _strReleaseType;
			}
		}
	}
}
