using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace MyTodo.Tests
{
	/// <summary>
	/// Starts the main window as Main does, on a fresh settings file, and drives its handlers.
	/// </summary>
	public static class TestHelper
	{
		/// <summary>
		/// Deletes mytodo.ini, then creates and shows MainForm with the given start arguments.
		/// </summary>
		public static MainForm Start(params string[] Args)
		{
			if (RunningConfig.CurrentList != null)
				RunningConfig.CurrentList.Close(true);
			File.Delete(RunningConfig.ConfigFile);
			return Restart(Args);
		}

		/// <summary>Starts the program again on the settings file as it is, as Main does.</summary>
		public static MainForm Restart(params string[] Args)
		{
			RunningConfig.LoadConfig();
			RunningConfig.LoadedPluginClasses.Clear();
			MainForm form = new MainForm(new CommandLine.Utility.Arguments(Args));
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Closes the main window without being asked to save.
		/// </summary>
		public static void Stop(MainForm Form)
		{
			if (RunningConfig.CurrentList != null)
				RunningConfig.CurrentList.HasChanged = false;
			Form.Close();
			Form.Dispose();
			RunningConfig.CurrentList = null;
		}

		/// <summary>
		/// Calls a handler of the form, such as "m_todo_new_Click", as its menu item does.
		/// </summary>
		public static void Call(object Target, string Handler)
		{
			Target.GetType().GetMethod(Handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Invoke(Target, new object[] {Target, EventArgs.Empty});
		}

		/// <summary>
		/// Answers the next modal dialog (a message box or a file dialog) with Result.
		/// </summary>
		public static void Answer(DialogResult Result)
		{
			OnDialog(delegate(Form f) { f.DialogResult = Result; });
		}

		/// <summary>
		/// Runs Act on the next modal dialog, from a timer that stops then.
		/// </summary>
		public static Timer OnDialog(Action<Form> Act)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Modal)
					{
						timer.Stop();
						Act(f);
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// The value of an instance field, private ones too.
		/// </summary>
		public static object Field(object Target, string Name)
		{
			return Target.GetType().GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Target);
		}

		public static string TempFile(string Name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "mytodo-tests");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, Name);
		}
	}
}
