using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// The reminder window (TodoListForm) with its Reschedule and Set status dialogs.
	/// </summary>
	public class ReminderTests : IDisposable
	{
		MainForm Main;
		TodoList List;
		TodoListForm Window;

		public ReminderTests()
		{
			Main = TestHelper.Start();
			TestHelper.Call(Main, "m_todo_new_Click");
			List = RunningConfig.CurrentList;
			Window = TodoList.ListWindow;
		}

		public void Dispose()
		{
			TestHelper.Stop(Main);
			Window.Dispose();
		}

		static void Pump(int Milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(Milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				// The short sleep keeps the loop from spinning, while DoEvents still lets timer
				// messages through.
				Thread.Sleep(20);
			}
		}

		/// <summary>An item of the open list whose reminder is Seconds from now (whole seconds).</summary>
		TodoItem Item(string Name, TodoItem Parent, ReminderType Reminder, int Seconds)
		{
			TodoItem item = List.NewItem(Name, Parent, false);
			DateTime now = DateTime.Now;
			item.Reminder = Reminder;
			// The date is cut to whole seconds before the offset is added, e.g. a now of
			// 12:00:07.4 with Seconds 3 gives 12:00:10.0, so later comparisons of dates do not
			// fail on fractions.
			item.Date = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)).AddSeconds(Seconds);
			return item;
		}

		ListView Rows
		{
			get { return (ListView)TestHelper.Field(Window, "lvt_reminder"); }
		}

		string Names()
		{
			string names = "";
			foreach (ListViewItem row in Rows.Items)
				names += row.Text + ";";
			return names;
		}

		/// <summary>Selects the first row and runs the button's handler; Answer gets the dialog it opens.</summary>
		void Press(string Handler, DialogResult Result, Action<Form> Answer)
		{
			Rows.Items[0].Selected = true;
			TestHelper.OnDialog(delegate(Form f)
			{
				Answer(f);
				foreach (Control c in f.Controls)
					if (c is Button && ((Button)c).DialogResult == Result)
						((Button)c).PerformClick();
			});
			TestHelper.Call(Window, Handler);
		}

		/// <summary>Clicks the toolbar's reminder toggle, which is Pushed after the click.</summary>
		void PressReminderButton(bool Pushed)
		{
			// Pushed is set first because the click handler reads it as the state after the click.
			Main.bar_reminder.Pushed = Pushed;
			typeof(MainForm).GetMethod("toolbar_ButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Main, new object[] {Main.toolbar, new ToolBarButtonClickEventArgs(Main.bar_reminder)});
		}

		[Fact]
		public void WindowStartsHiddenAndTheToolbarButtonShowsAndHidesIt()
		{
			Assert.False(Window.Visible);
			PressReminderButton(true);
			Assert.True(Window.Visible);
			PressReminderButton(false);
			Assert.False(Window.Visible);
		}

		[Fact]
		public void DueRemindersOfTheWholeTreePopUpAndLeaveWhenTheListCloses()
		{
			// Project has no reminder though its date is past, Sub is due in three seconds one
			// level down, Later not for an hour, and Done is past but done; only Due should show
			// at once.
			TodoItem project = Item("Project", null, ReminderType.NoReminder, -60);
			Item("Sub", project, ReminderType.AtTime, 3);
			Item("Later", null, ReminderType.Daily, 3600);
			Item("Done", null, ReminderType.AtTime, -60).Status = TodoStatus.Done;
			TodoItem due = Item("Due", null, ReminderType.Weekly, -60);
			Pump(1100);
			Assert.True(Window.Visible);
			Assert.Equal("Due;", Names());
			Pump(3000);
			// Three seconds later Sub has come due and is added, so items below the top level are
			// watched too.
			Assert.Equal("Due;Sub;", Names());

			// put off while the important todos are shown, it pops up again when due
			Window.ShowForm(1);
			due.Date = DateTime.Now.AddSeconds(1);
			// Due's new date passes within this pump, which is what brings the window back to its
			// reminder rows.
			Pump(2100);
			Assert.Equal("Due;Sub;", Names());

			List.Close(true);
			// Closing the list empties the window.
			Assert.Equal("", Names());
		}

		[Fact]
		public void ImportantTodosShowTheMinImportanceAndUpSortedByColumnAndTheChoiceIsKept()
		{
			Item("Normal", null, ReminderType.NoReminder, 0).Priority = PriorityType.Normal;
			Item("Urgent", null, ReminderType.NoReminder, 0).Priority = PriorityType.Urgent;
			Item("High", null, ReminderType.NoReminder, 0).Priority = PriorityType.High;
			Window.ShowForm(1);
			Window.Importance = PriorityType.High;
			// The threshold is inclusive: High and Urgent show, Normal does not.
			Assert.Equal("High;Urgent;", Names());
			// the first click on Priority sorts it descending
			typeof(TodoListForm).GetMethod("lvt_reminder_ColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Window, new object[] {Rows, new ColumnClickEventArgs(2)});
			Assert.Equal("Urgent;High;", Names());

			Window.Dispose();
			RunningConfig.ListDisplayType = 0;
			RunningConfig.LoadConfig();
			// The chosen view was written to the settings, so reloading them gives 1 back after
			// the field was set to 0.
			Assert.Equal(1, RunningConfig.ListDisplayType);
		}

		[Fact]
		public void RescheduleProposesTheNextTimeAppliesItOnOkOnly()
		{
			TodoItem item = Item("Daily", null, ReminderType.Daily, -3600);
			DateTime due = item.Date;
			Pump(1100);
			// Cancel leaves both the date and the row as they were.
			Press("btn_reschedule_Click", DialogResult.Cancel, delegate(Form f) {});
			Assert.Equal(due, item.Date);
			Assert.Equal("Daily;", Names());

			DateTimePicker date = null;
			Press("btn_reschedule_Click", DialogResult.OK, delegate(Form f) { date = (DateTimePicker)TestHelper.Field(f, "dtp_date"); });
			// The picker holds only the next day's date, while OK moves the reminder by exactly
			// one day, keeping its time and its Daily kind, and its row leaves the window.
			Assert.Equal(due.Date.AddDays(1), date.Value);
			Assert.Equal(due.AddDays(1), item.Date);
			Assert.Equal(ReminderType.Daily, item.Reminder);
			Assert.Equal("", Names());
			Assert.False(Window.ContainsItem(item));
		}

		[Fact]
		public void SetStatusAppliesTheChosenStatusAndADoneItemLeaves()
		{
			TodoItem item = Item("Call", null, ReminderType.AtTime, -60);
			Pump(1100);
			// Choosing Done in the dialog before OK sets the item Done, which removes its row.
			Press("btn_complete_Click", DialogResult.OK, delegate(Form f) { ((RadioButton)TestHelper.Field(f, "rad_done")).Checked = true; });
			Assert.Equal(TodoStatus.Done, item.Status);
			Assert.Equal("", Names());
		}

		[Fact]
		public void DetailsSelectsTheItemInTheMainTree()
		{
			TodoItem project = Item("Project", null, ReminderType.NoReminder, 0);
			TodoItem sub = Item("Sub", project, ReminderType.AtTime, -60);
			// The parent is selected first, so the test shows that Details moves the selection to
			// the sub-item itself; it also shows the hidden main window.
			Main.tview.SelectedNode = project.MyNode;
			Pump(1100);
			Main.Hide();
			Rows.Items[0].Selected = true;
			TestHelper.Call(Window, "btn_open_Click");
			Assert.Same(sub.MyNode, Main.tview.SelectedNode);
			Assert.True(Main.Visible);
		}

		/// <summary>The list's column-header row, a child control of the ListView under Mono.</summary>
		Control Header
		{
			// The header is read through reflection because it is a private field; its visibility
			// is checked after each stick and release.
			get { return (Control)typeof(ListView).GetField("header_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Rows); }
		}

		[Fact]
		public void SystemMenuSticksToTheDesktopInPlaceAndClosingHides()
		{
			Window.ShowForm();
			Window.Location = new System.Drawing.Point(40, 50);
			Pump(200);
			Assert.True(Header.Visible);
			Window.ContextMenu.MenuItems[0].PerformClick();
			Pump(200);
			Assert.True(Window.Sticker.SticksToDesktop);
			Assert.Equal("Release from Desktop", Window.ContextMenu.MenuItems[0].Text);
			// Sticking and releasing keep the window where it was, and the menu's first entry
			// changes its text each time.
			Assert.Equal(new System.Drawing.Point(40, 50), Window.Location);
			Assert.True(Header.Visible);
			Window.ContextMenu.MenuItems[0].PerformClick();
			Pump(200);
			Assert.False(Window.Sticker.SticksToDesktop);
			Assert.Equal("Stick to Desktop", Window.ContextMenu.MenuItems[0].Text);
			Assert.Equal(new System.Drawing.Point(40, 50), Window.Location);
			Assert.True(Header.Visible);

			// the form's own close, as the title bar's close box sends it
			Window.Close();
			Assert.False(Window.Visible);
			Assert.False(Window.IsDisposed);
			PressReminderButton(true);
			Assert.True(Window.Visible);
		}

		[Theory]
		[InlineData("2026-03-04 09:00", "Daily", "2026-03-05 10:00", "2026-03-06 09:00")]
		[InlineData("2026-03-04 09:00", "Weekly", "2026-03-19 10:00", "2026-03-25 09:00")]
		[InlineData("2026-01-31 09:00", "Monthly", "2026-03-05 10:00", "2026-03-31 09:00")]
		[InlineData("2026-01-31 09:00", "Monthly", "2026-03-31 10:00", "2026-04-30 09:00")]
		[InlineData("2024-02-29 09:00", "Yearly", "2025-03-01 10:00", "2026-02-28 09:00")]
		[InlineData("2024-02-29 09:00", "Yearly", "2028-01-10 10:00", "2028-02-29 09:00")]
		[InlineData("2026-03-04 09:00", "AtTime", "2026-03-05 10:00", "2026-03-04 09:00")]
		[InlineData("2026-03-06 09:00", "Monthly", "2026-03-05 10:00", "2026-03-06 09:00")]
		public void NextTimeOfARecurringReminder(string Date, string Reminder, string Now, string Next)
		{
			// NextDate keeps the time of day and moves the date to the first recurrence after Now.
			// For Weekly from the 4th at 09:00, with Now on the 19th at 10:00, the candidates are
			// the 4th, 11th, 18th and 25th; the 18th at 09:00 has already passed, so the 25th
			// follows. Monthly from the 31st lands on the last day of shorter months, Yearly from
			// a leap day lands on the 28th in common years, and AtTime, or a date still after Now,
			// comes back unchanged.
			Assert.Equal(DateTime.Parse(Next), RescheduleForm.NextDate(DateTime.Parse(Date),
				(ReminderType)Enum.Parse(typeof(ReminderType), Reminder), DateTime.Parse(Now)));
		}
	}
}
