/*
 * Holds a CompilerErrorCollection behind a read-only CompilerErrors property whose backing field
 * starts as null.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;

namespace rapid.Plugins
{
	public class AssemblyFactory
	{
		/// <summary>
		/// some Errors, if not 
		/// </summary>
		public CompilerErrorCollection CompilerErrors
		{
			get {
				return compilerErrors;
			}
		}
		private CompilerErrorCollection compilerErrors =null;
	}
}
