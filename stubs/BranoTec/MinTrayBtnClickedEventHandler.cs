using System;

namespace BranoTec
{
	/// <summary>
	/// Event Hanlder for <see cref="EventArgs"/>
	/// </summary>
	public delegate void MinTrayBtnClickedEventHandler(object sender, EventArgs e);
}
