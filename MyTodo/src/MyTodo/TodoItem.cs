using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// One todo item of a list, with its sub-items.
	/// </summary>
	public class TodoItem
	{
		/// <summary>
		/// Raised by every property change of any item, with the item as sender.
		/// </summary>
		public static event TodoItemChangedEventHandler ItemChanged;
		/// <summary>
		/// Raised when the item is deleted.
		/// </summary>
		public event EventHandler ItemDisposed;

		public int Index;
		/// <summary>
		/// The parent's index read from the file, -1 for a root item.
		/// </summary>
		public int LoadedParent = -1;
		public bool Initialized = false;
		public TodoList ParentTodoList;
		/// <summary>
		/// The sub-items, in their order.
		/// </summary>
		public TodoItemCollection Items = new TodoItemCollection();

		private TodoItem _Parent;
		private TreeNode _MyNode;
		private string _Name = "";
		private string _Description = "";
		private TodoStatus _Status = TodoStatus.NotDone;
		private PriorityType _Priority = PriorityType.None;
		private ReminderType _Reminder = ReminderType.NoReminder;
		private DateTime _Date;

		public TodoItem(TodoList List)
		{
			this.ParentTodoList = List;
			DateTime now = DateTime.Now;
			this._Date = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
		}

		/// <summary>
		/// null for a root item. Setting it takes the item out of its old parent's Items; the new
		/// parent's Items are the caller's to fill.
		/// </summary>
		public TodoItem Parent
		{
			get { return _Parent; }
			set
			{
				if (_Parent != null)
				{
					_Parent.Items.Remove(this);
					// the list keeps the order of the siblings: the moved item comes last
					if (ParentTodoList != null && ParentTodoList.Items.Contains(this))
					{
						ParentTodoList.Items.Remove(this);
						ParentTodoList.Items.Add(this);
					}
				}
				_Parent = value;
			}
		}

		/// <summary>
		/// The node showing this item; its sub-nodes' items follow it.
		/// </summary>
		public TreeNode MyNode
		{
			get { return _MyNode; }
			set
			{
				_MyNode = value;
				if (value != null)
					foreach (TreeNode node in value.Nodes)
						((TodoItem)node.Tag).MyNode = node;
			}
		}

		public string Name
		{
			get { return _Name; }
			set { if (_Name != value) { _Name = value; Changed(TodoItemProperty.Name); } }
		}

		public string Description
		{
			get { return _Description; }
			set { if (_Description != value) { _Description = value; Changed(TodoItemProperty.Description); } }
		}

		public TodoStatus Status
		{
			get { return _Status; }
			set { if (_Status != value) { _Status = value; Changed(TodoItemProperty.Status); } }
		}

		public PriorityType Priority
		{
			get { return _Priority; }
			set { if (_Priority != value) { _Priority = value; Changed(TodoItemProperty.Priority); } }
		}

		public ReminderType Reminder
		{
			get { return _Reminder; }
			set { if (_Reminder != value) { _Reminder = value; Changed(TodoItemProperty.Reminder); } }
		}

		/// <summary>
		/// The date and time of the reminder.
		/// </summary>
		public DateTime Date
		{
			get { return _Date; }
			set { if (_Date != value) { _Date = value; Changed(TodoItemProperty.Date); } }
		}

		/// <summary>
		/// True when the reminder is due and the item neither done nor won't be done.
		/// </summary>
		public bool HasValidReminder
		{
			get
			{
				return Reminder != ReminderType.NoReminder && Date <= DateTime.Now
					&& Status != TodoStatus.Done && Status != TodoStatus.WontBeDone;
			}
		}

		/// <summary>
		/// False when closed items are hidden and this one is done or won't be done.
		/// </summary>
		public bool IsVisible
		{
			get { return !(RunningConfig.HideClosedTodoItems && (Status == TodoStatus.Done || Status == TodoStatus.WontBeDone)); }
		}

		private void Changed(TodoItemProperty Property)
		{
			if (ParentTodoList != null)
				ParentTodoList.HasChanged = true;
			RefreshNode();
			if (ItemChanged != null)
				ItemChanged(this, new TodoItemChangedEventArgs(Property));
		}

		/// <summary>
		/// Gives the node the item's name, and the colour and font of its status or, while not done, its priority;
		/// with the global font set for the tree (bit 0 of FontSettings) the font is that one in the same style.
		/// </summary>
		public void RefreshNode()
		{
			if (MyNode == null)
				return;
			MyNode.Text = Name;
			Font font;
			if (Status == TodoStatus.NotDone)
			{
				MyNode.ForeColor = RunningConfig.PriorityColors[(int)Priority];
				font = RunningConfig.PriorityFonts[(int)Priority];
			}
			else
			{
				MyNode.ForeColor = RunningConfig.StatusColors[(int)Status - 1];
				font = RunningConfig.StatusFonts[(int)Status - 1];
			}
			MyNode.NodeFont = (RunningConfig.FontSettings & 1) != 0 ? new Font(RunningConfig.DefaultFont, font.Style) : font;
		}

		public void Dispose()
		{
			MyNode = null;
			if (ItemDisposed != null)
				ItemDisposed(this, EventArgs.Empty);
		}
	}
}
