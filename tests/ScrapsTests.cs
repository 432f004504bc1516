using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CodeProject.SystemHotkey;
using Scraps;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// The Scraps plug-in: a hot key opens a scratch pad whose text becomes a todo item.
	/// </summary>
	public class ScrapsTests : IDisposable
	{
		MainForm Main;
		TodoList List;
		ScrapManager Manager;

		public ScrapsTests()
		{
			Main = TestHelper.Start();
			TestHelper.Call(Main, "m_todo_new_Click");
			List = RunningConfig.CurrentList;
			Manager = Find();
		}

		public void Dispose()
		{
			// pads of this and earlier tests' plug-ins, which all hear ConfigLoaded
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
				if (f is ScrapForm)
					f.Close();
			RunningConfig.SetConfig("Scraps", "opened", false);
			TestHelper.Stop(Main);
		}

		static ScrapManager Find()
		{
			// The first ScrapManager instance is taken, or null if the plug-in was not loaded.
			foreach (object p in RunningConfig.LoadedPluginClasses)
				if (p is ScrapManager)
					return (ScrapManager)p;
			return null;
		}

		static void Click(Form Dialog, string Button)
		{
			((Button)TestHelper.Field(Dialog, Button)).PerformClick();
		}

		/// <summary>Presses the hot key and returns the pad.</summary>
		ScrapForm Press()
		{
			// Calling the handler stands in for the key press; each call toggles the pad, as the
			// first test shows.
			TestHelper.Call(Manager, "systemHotkey1_Pressed");
			return (ScrapForm)TestHelper.Field(Manager, "sf");
		}

		TodoItem Root(string Name)
		{
			TodoItem found = null;
			// Only top-level items count, and Assert.Null fails the test if two of them share the
			// name.
			foreach (TodoItem item in List.Items)
				if (item.Parent == null && item.Name == Name)
				{
					Assert.Null(found);
					found = item;
				}
			return found;
		}

		[Fact]
		public void HotKeyOpensThePadAndClosesIt()
		{
			SystemHotkey key = (SystemHotkey)TestHelper.Field(Manager, "systemHotkey1");
			// The default hot key is Ctrl+Shift+S, registered at start.
			Assert.Equal(Keys.Control | Keys.Shift | Keys.S, key.Shortcut);
			Assert.True(key.IsRegistered);
			ScrapForm pad = Press();
			Assert.True(pad.Visible);
			Press();
			Assert.False(pad.Visible);
		}

		[Fact]
		public void ScrapGoesUnderScrapsNamedAfterItsFirstWord()
		{
			ScrapForm pad = Press();
			pad.ScrapText = "Buy milk\r\nat the shop";
			Click(pad, "btn_addscrap");
			Assert.Equal("", pad.ScrapText);
			pad.ScrapText = "Supercalifragilistic words";
			Click(pad, "btn_addscrap");
			pad.ScrapText = "Fifteen_chars_x rest";
			Click(pad, "btn_addscrap");

			TodoItem scraps = Root("Scraps");
			Assert.NotNull(scraps.MyNode);
			Assert.Equal(3, scraps.Items.Count);
			Assert.Equal("Buy", scraps.Items[0].Name);
			Assert.Equal("Buy milk\r\nat the shop", scraps.Items[0].Description);
			// The item takes the text's first word: a word of 20 letters is cut to its first 12
			// plus "...", while one of exactly 15 characters is kept whole.
			Assert.Equal("Supercalifra...", scraps.Items[1].Name);
			Assert.Equal("Fifteen_chars_x", scraps.Items[2].Name);
			// The new items are also placed under the Scraps node in the tree.
			Assert.Same(scraps.MyNode, scraps.Items[2].MyNode.Parent);
		}

		[Fact]
		public void TodoItemGoesUnderTheChosenNodeAndCancelKeepsTheText()
		{
			TodoItem project = List.NewItem("Project", null, false);
			ScrapForm pad = Press();
			pad.ScrapText = "Call Bob\r\nabout it";
			int copied = 0;
			TestHelper.OnDialog(delegate(Form Dialog)
			{
				TreeView tree = (TreeView)TestHelper.Field(Dialog, "treeView1");
				// The dialog's tree holds the list's one top-level item, Project, which is chosen.
				copied = tree.Nodes.Count;
				tree.SelectedNode = tree.Nodes[0];
				((PathSelectorForm)Dialog).TodoName = "Phone Bob";
				Click(Dialog, "btn_ok");
			});
			Click(pad, "btn_additem");
			Assert.Equal(1, copied);
			Assert.Equal(1, project.Items.Count);
			// The name comes from the dialog, and the whole pad text becomes the description.
			Assert.Equal("Phone Bob", project.Items[0].Name);
			Assert.Equal("Call Bob\r\nabout it", project.Items[0].Description);
			Assert.Equal("", pad.ScrapText);

			pad.ScrapText = "Keep me";
			// Cancel in the dialog adds nothing and leaves the text in the pad.
			TestHelper.OnDialog(delegate(Form Dialog) { Click(Dialog, "btn_cancel"); });
			Click(pad, "btn_additem");
			Assert.Equal(1, project.Items.Count);
			Assert.Equal("Keep me", pad.ScrapText);
		}

		[Fact]
		public void WithoutAListBothButtonsSaySo()
		{
			List.Close(true);
			ScrapForm pad = Press();
			pad.ScrapText = "Nowhere";
			string said = "";
			Action<Form> answer = delegate(Form Dialog)
			{
				said += TestHelper.Field(Dialog, "msgbox_text") + "|";
				Dialog.DialogResult = DialogResult.OK;
			};
			TestHelper.OnDialog(answer);
			Click(pad, "btn_addscrap");
			TestHelper.OnDialog(answer);
			Click(pad, "btn_additem");
			// Both buttons show the same message, read from the message box's private text field,
			// and the text stays in the pad.
			Assert.Equal("There is no list opened where I could add the item|There is no list opened where I could add the item|", said);
			Assert.Equal("Nowhere", pad.ScrapText);
		}

		[Fact]
		public void LeaveKeepsThePadAndAPadOpenAtQuitOpensAtTheNextStart()
		{
			ScrapForm pad = Press();
			pad.ScrapText = "Line one\nline two";
			pad.Location = new Point(100, 120);
			pad.Size = new Size(350, 330);
			Click(pad, "btn_leave");
			Assert.False(pad.Visible);
			// Leave hides the pad and saves its text, with the line break stored as &newline;.
			Assert.Contains("scraptext=Line one&newline;line two", File.ReadAllText(RunningConfig.ConfigFile));

			// The pad is opened again, so the program ends with it showing.
			Press();
			TestHelper.Stop(Main);
			Assert.True((bool)RunningConfig.GetConfig("Scraps", "opened"));
			// what the plug-in's finalizer does when the program ends
			RunningConfig.SaveSection("Scraps");

			// the next start, on the same settings file
			Main = TestHelper.Restart();
			Manager = Find();
			pad = (ScrapForm)TestHelper.Field(Manager, "sf");
			Assert.True(pad.Visible);
			// The saved line break comes back as CR LF, and the pad keeps its place and size.
			Assert.Equal("Line one\r\nline two", pad.ScrapText);
			Assert.Equal(new Point(100, 120), pad.Location);
			Assert.Equal(new Size(350, 330), pad.Size);
		}

		[Fact]
		public void ConfigureOkStoresAndAppliesTheKeyAndCancelKeepsIt()
		{
			Keys ctrlShiftK = Keys.Control | Keys.Shift | Keys.K;
			TestHelper.OnDialog(delegate(Form Dialog)
			{
				((HotKeyBox)TestHelper.Field(Dialog, "txtbx_hotkey")).LastKey = ctrlShiftK;
				Click(Dialog, "btn_ok");
			});
			Manager.Configure();
			SystemHotkey key = (SystemHotkey)TestHelper.Field(Manager, "systemHotkey1");
			Assert.Equal(ctrlShiftK, key.Shortcut);
			Assert.True(key.IsRegistered);
			// The key is saved in the Keys enum's text form, with the key first and its modifiers
			// after it.
			Assert.Contains("hotkey=K, Shift, Control", File.ReadAllText(RunningConfig.ConfigFile));

			TestHelper.OnDialog(delegate(Form Dialog)
			{
				((HotKeyBox)TestHelper.Field(Dialog, "txtbx_hotkey")).LastKey = Keys.Control | Keys.J;
				Click(Dialog, "btn_cancel");
			});
			Manager.Configure();
			key = (SystemHotkey)TestHelper.Field(Manager, "systemHotkey1");
			// Cancel keeps the old key, still registered, though another key was typed.
			Assert.Equal(ctrlShiftK, key.Shortcut);
			Assert.True(key.IsRegistered);

			// OK with the key unchanged
			TestHelper.OnDialog(delegate(Form Dialog) { Click(Dialog, "btn_ok"); });
			Manager.Configure();
			// OK without a change must leave the key registered.
			Assert.True(((SystemHotkey)TestHelper.Field(Manager, "systemHotkey1")).IsRegistered);
		}

		[Fact]
		public void ScrapsItemIsFoundInAnOpenedListAndMadeAgainWhenDeleted()
		{
			TodoItem old = List.NewItem("Scraps", null, false);
			List.NewItem("Kept", old, false);
			string file = TestHelper.TempFile("scraps.todo");
			List.FileName = file;
			List.Save();
			List = Main.Base.NewList();
			// The saved file is opened in a new list, so its existing Scraps item must be found
			// rather than a second one made.
			List.Open(file);

			ScrapForm pad = Press();
			pad.ScrapText = "Second";
			Click(pad, "btn_addscrap");
			TodoItem scraps = Root("Scraps");
			// The scrap is appended after the item that was already there.
			Assert.Equal(new string[] {"Kept", "Second"}, new string[] {scraps.Items[0].Name, scraps.Items[1].Name});

			Main.tview.SelectedNode = scraps.MyNode;
			List.DeleteItem();
			pad.ScrapText = "Third";
			Click(pad, "btn_addscrap");
			scraps = Root("Scraps");
			// After the Scraps item is deleted, the next scrap makes a new one holding only that
			// scrap.
			Assert.Equal(1, scraps.Items.Count);
			Assert.Equal("Third", scraps.Items[0].Name);
		}
	}
}
