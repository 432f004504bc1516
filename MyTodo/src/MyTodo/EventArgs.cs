/*
 * Measures the drawn width of a string and defines event-argument classes for logging, file
 * opening, data reading and writing, item and collection changes, configuration changes and
 * control-state checks. Most are plain holders whose constructors copy their parameters into
 * public fields, so handlers can read and change them. GenericDataEventArgs instead exposes its
 * payload read-only.
 */
using System;
using System.Drawing;

namespace MyTodo
{
	public class StringHelper
	{
		/// <summary>
		/// Gets the width by asking GDI+ for the bounds of one character range spanning the whole
		/// text inside a 1000 by 1000 layout box, then adds one to the right edge and truncates, so
		/// a right edge of 52.4 gives 53. Null text throws on text.Length.
		/// </summary>
		public static int MeasureDisplayStringWidth(System.Drawing.Graphics graphics, string text, System.Drawing.Font font)
		{
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF(0, 0, 1000, 1000);
			System.Drawing.CharacterRange[] ranges = {
														 new System.Drawing.CharacterRange(0, text.Length) };
			System.Drawing.Region[] regions=new System.Drawing.Region[1];

			format.SetMeasurableCharacterRanges(ranges);

			regions = graphics.MeasureCharacterRanges(text, font, rect, format);
			rect = regions[0].GetBounds(graphics);
			// The region and the format hold GDI+ resources, so both are disposed once the bounds
			// have been read.
			regions[0].Dispose();
			format.Dispose();

			return (int)(rect.Right + 1.0f);
		}
	}

	public class GenericDataEventArgs : System.EventArgs
	{
		private object _data;
		public object Data
		{
			get{ return _data; } 
		}

		public GenericDataEventArgs (object Data) 
		{
			_data = Data;
		}
	}
	
	public class LogEventArgs : EventArgs
	{
		public string LogMessage;
		public int DebugLevel;

		public LogEventArgs(string Message, int DebugLevel)
		{
			this.LogMessage = Message;
			this.DebugLevel = DebugLevel;
		}
	}

	/// <summary>
	/// Cancel comes from CancelEventArgs; IsHandled and DontInterpret start false and are left for
	/// handlers to set.
	/// </summary>
	public class FileOpenEventArgs : System.ComponentModel.CancelEventArgs
	{
		public bool IsHandled;
		public bool DontInterpret;
	}

	public class DataReadEventArgs : System.EventArgs
	{
		public bool IsImport;
		public FileFormat Format;
		public object Data;
		public DataReadEventArgs(FileFormat Format, object Data, bool IsImport)
		{
			this.Data = Data;
			this.Format = Format;
			this.IsImport = IsImport;
		}	
	}

	public class DataWriteEventArgs : System.EventArgs
	{
		public WritingType WriteType;
		public FileFormat Format;
		public TodoItem SubTree;
		public object Data;
		public DataWriteEventArgs(FileFormat Format, object Data, WritingType WriteType, TodoItem SubTree)
		{
			this.WriteType = WriteType;
			this.Format = Format;
			this.SubTree = SubTree;
			this.Data = Data;
		}
	}

	/// <summary>
	/// for the TodoList.ControlsCheck Event
	/// </summary>
	public class ControlsCheckEventArgs : EventArgs
	{
		public bool ListOpened;
		public bool ItemSelected;

		public ControlsCheckEventArgs(bool ListOpened, bool ItemSelected)
		{
			this.ListOpened = ListOpened;
			this.ItemSelected = ItemSelected;
		}
	}

	public class TodoItemChangedEventArgs : System.EventArgs
	{
		public TodoItemProperty Property;
		public TodoItemChangedEventArgs(TodoItemProperty Property)
		{
			this.Property = Property;
		}
	}

	public class ConfigEventArgs : System.EventArgs
	{
		/// <summary>
		/// The changed setting is identified only by an int code, and its new value arrives boxed
		/// as object, so receivers must cast it.
		/// </summary>
		public int ChangedConfig;
		public object NewValue;

		public ConfigEventArgs (int Config, object NewValue)
		{
			this.ChangedConfig = Config;
			this.NewValue = NewValue;
		}
	}
	
	public class TodoItemCollectionEventArgs : System.EventArgs
	{
		/// <summary>
		/// the changed Item
		/// </summary>
		public TodoItem Item;
		/// <summary>
		/// the position of the changed Item
		/// only necessary for insert!
		/// </summary>
		public int Position;
		/// <summary>
		/// Description of how Item was changed
		/// </summary>
		public ChangeType Changed;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Item">the item added / removed</param>
		/// <param name="Changed">enum that describes "how" the list was cahnged 
		/// </param>
		/// <param name="Position">the position where the item was inserted.
		/// if it was not inserted, but added, the position will be at the 
		/// end of the list</param>
		public TodoItemCollectionEventArgs(TodoItem Item, int Position, ChangeType Changed)
		{
			this.Item = Item;
			this.Position = Position;
			this.Changed = Changed;
		}
	}

	public class TodoEventArgs : EventArgs
	{
		public TodoItem Item1;
		public TodoItem Item2;
		
		/// <summary>
		/// Constructors without a position leave iPosition at 0, and those given one item set Item2
		/// to null, so a handler cannot tell an explicit position 0 from none.
		/// </summary>
		public int iPosition;
		
		public TodoEventArgs(TodoItem Item1)
		{
			this.iPosition = 0;
			this.Item1 = Item1;
			this.Item2 = null;
		}
		
		public TodoEventArgs(int iPosition, TodoItem Item1)
		{
			this.iPosition = iPosition;
			this.Item1 = Item1;
			this.Item2 = null;
		}
		
		public TodoEventArgs(int iPosition, TodoItem Item1, TodoItem Item2)
		{
			this.iPosition = iPosition;
			this.Item1 = Item1;
			this.Item2 = Item2;
		}

		public TodoEventArgs(TodoItem Item1, TodoItem Item2)
		{
			this.iPosition = 0;
			this.Item1 = Item1;
			this.Item2 = Item2;
		}
	}
	

}
