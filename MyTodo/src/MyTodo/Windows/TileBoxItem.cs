using System;
using System.Drawing;

namespace MyTodo.Windows
{
	/// <summary>
	/// One tile of a MessageListBox: icon, title, version and description.
	/// </summary>
	public class TileBoxItem
	{
		private MessageListBox Owner;
		private bool enabled = true;

		/// <remarks>
		/// The title, shown in bold
		/// </remarks>
		public string Title;
		/// <remarks>
		/// The description, shown below the title
		/// </remarks>
		public string Description;
		/// <remarks>
		/// The version, shown right of the title
		/// </remarks>
		public string Version;
		/// <remarks>
		/// The icon, shown left
		/// </remarks>
		public Bitmap Icon;
		/// <remarks>
		/// Any object the caller keeps with the tile
		/// </remarks>
		public object Tag;

		/// <param name="Owner">The list box that shows this tile</param>
		/// <param name="Title">The title</param>
		/// <param name="Description">The description</param>
		/// <param name="Version">The version</param>
		/// <param name="Icon">The icon</param>
		public TileBoxItem(MessageListBox Owner, string Title, string Description, string Version, Bitmap Icon)
		{
			this.Owner = Owner;
			this.Title = Title;
			this.Description = Description;
			this.Version = Version;
			this.Icon = Icon;
		}

		/// <summary>
		/// A disabled tile is drawn greyed.
		/// </summary>
		public bool Enabled
		{
			get {
				return enabled;
			}
			set {
				enabled = value;
				Owner.Invalidate();
			}
		}

		/// <summary>
		/// Returns the title.
		/// </summary>
		public override string ToString()
		{
			return Title;
		}
	}
}
