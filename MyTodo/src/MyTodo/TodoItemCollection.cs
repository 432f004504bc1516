using System;
using System.Collections;
using System.Runtime.CompilerServices;
namespace MyTodo {
	/// <summary>
	/// Complete collection of Items
	/// </summary>
	public class TodoItemCollection : CollectionBase { 
		private TodoItemCollectionChangedEventHandler m_TodoItemCollectionChangedEvent = null;
		/// <summary>
		/// Next valid Index.
		/// </summary>
		/// <remarks>
		/// This is the store's best guess.  If one or more items are removed and not
		/// saved, the guess will be wrong.
		/// </remarks>
		public int NextIndex = 0;

		/// <summary>
		/// While set, changes still happen, but no change events are raised.
		/// </summary>
		private bool Suspended = false;
		public event TodoItemCollectionChangedEventHandler TodoItemCollectionChanged { 
			// Synchronized locks on this instance for the add and remove handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { 
				m_TodoItemCollectionChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				m_TodoItemCollectionChangedEvent -= value;
			}
		}


		public TodoItem this[int iPosition] {
			get {
				return (TodoItem) List[iPosition];
			}
			set {
				List[iPosition] = value;
			}
		}
		public void Suspend() {
			this.Suspended = true;
		}

		public void Resume() {
			this.Suspended = false;
		}

		public int Add(TodoItem value) {
			return List.Add(value);
		}

		public int AddRange(TodoItem[] value) {
			// Returns the position of the first item added, or -1 when the array is empty.
			int idx = -1;
			foreach (TodoItem item in value) {
				if (idx == -1) {
					idx = List.Add(item);
				}
				else {
					List.Add(item);
				}
			}
			return idx;
		}

		public int IndexOf(TodoItem value) {
			return List.IndexOf(value);
		}

		public void Insert(int iPosition, TodoItem value) {
			List.Insert(iPosition, value);
		}

		public void Remove(TodoItem value) {
			List.Remove(value);
		}

		public bool Contains(TodoItem value) {
			return List.Contains(value);
		}


		/// <summary>
		/// Merge new items with the ones that are already there.
		/// </summary>
		/// <remarks>
		/// This is not a true merge.  It just renumbers the new items and then copies
		/// them to the existing collection
		/// </remarks>
		public void MergeWith(TodoItemCollection Items) {
			//renumber the new items
			foreach (TodoItem item in Items) {
				// NextIndex is raised before each assignment, so with NextIndex 5 and three
				// incoming items they become 6, 7 and 8, and NextIndex ends at 8. The passed
				// collection's items are renumbered in place.
				item.Index = NextIndex = NextIndex + 1;
			}
			//now copy the items into the current list
			TodoItem[] its = new TodoItem[Items.Count];
			Items.List.CopyTo(its, 0);
			this.AddRange(its);
		}

		public void Switch(TodoItem item1, TodoItem item2) {
			int idx1 = this.List.IndexOf(item1);
			int idx2 = this.List.IndexOf(item2);
			// Each assignment raises its own Set event unless suspended. An item that is not in
			// the list gives position -1, which the setter rejects.
			this.List[idx1] = item2;
			this.List[idx2] = item1;
		}

#region ListChangedEvent
		// fire the change event
		protected override void OnInsertComplete(int iPosition, object value) {
			if ((m_TodoItemCollectionChangedEvent != null & !this.Suspended)) {
				m_TodoItemCollectionChangedEvent(this, new TodoItemCollectionEventArgs((TodoItem) value, iPosition, ChangeType.Insert));
			}
		}

		// fire the change event
		protected override void OnRemoveComplete(int iPosition, object value) {
			if ((m_TodoItemCollectionChangedEvent != null & !this.Suspended)) {
				m_TodoItemCollectionChangedEvent(this, new TodoItemCollectionEventArgs((TodoItem) value, iPosition, ChangeType.Remove));
			}
		}

		// fire the change event
		protected override void OnSetComplete(int iPosition, object oldValue, object newValue) {
			if ((m_TodoItemCollectionChangedEvent != null & !this.Suspended)) {
				m_TodoItemCollectionChangedEvent(this, new TodoItemCollectionEventArgs((TodoItem) newValue, iPosition, ChangeType.Set));
			}
		}

		protected override void OnValidate(object value) {
			if ((value.GetType() != Type.GetType("MyTodo.TodoItem"))) {
				throw new ArgumentException("value must be of type TodoItem", "value");
			}
		}
		#endregion

		/// <summary>
		/// Build the tree from the flat structure we get from the file
		/// </summary>
		public void BuildTree() {
			// Only items with LoadedParent -1 start a tree. An item whose LoadedParent matches no
			// Index is never attached.
			foreach (TodoItem Item in this.List) {
				//	Store in this way had no Parent and was loaded
				if (Item.LoadedParent == -1) {
					AssignChildren(Item);
					Item.Initialized = true;
				}
			}
		}

		private void AssignChildren(TodoItem Parent) {
			foreach (TodoItem Item in this.List) {
				//	Items whose LoadedParent is Parent's Index
				//			           are children of Parent
				if (Item.LoadedParent == Parent.Index) {
					Item.Parent = Parent;
					Parent.Items.Add(Item);
					//	Item now has children
					AssignChildren(Item);
					// Marked only after its whole subtree has been attached.
					Item.Initialized = true;
				}
			}
		}

		public TodoItem GetItemByIndex(int Index) {
			// Returns the first match, or null when no item has that Index.
			foreach (TodoItem Item in List) {
				if (Item.Index == Index) {
					return Item;
				}
			}
			return null;
		}
	}
}
