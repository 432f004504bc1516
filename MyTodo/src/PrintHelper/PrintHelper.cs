/*
 * Declares structs with the field order of the Win32 CHARRANGE, FORMATRANGE and RECT records that
 * EM_FORMATRANGE uses, plus a PrintType enum of print scopes.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintHelper
{
    internal struct STRUCT_CHARRANGE
    {
        public int cpMin;        
        public int cpMax;             
    };

    // for EM_FORMATRANGE
    internal struct STRUCT_FORMATRANGE
    {      
        public IntPtr hdc;      
        public IntPtr hdcTarget;             
        /// <summary>
        /// Win32 reads rc as the area to render into and rcPage as the whole page, both in twips.
        /// </summary>
        public STRUCT_RECT rc;      
        public STRUCT_RECT rcPage;
        public STRUCT_CHARRANGE chrg;
    };

    internal struct STRUCT_RECT
    {
        public int left;        
        public int top;     
        public int right;    
        public int bottom;
    };
	public enum PrintType
	{
		ExpandedOnes,
		SelectedTree,
		All
	}
}
