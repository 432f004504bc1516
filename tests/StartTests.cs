/*
 * Starts the main window and checks its caption, its five plug-ins and the Clock label, whose text
 * must read as a time within three seconds of now. After the window is stopped, the config file
 * must exist.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensWithItsPlugins()
		{
			MainForm form = TestHelper.Start();
			try
			{
				Assert.True(form.Visible);
				Assert.Equal("MyTodo", form.Text);
				Assert.Equal(5, RunningConfig.LoadedPluginClasses.Count);
				// the Clock plug-in's label shows the time at the top right
				bool clock = false;
				DateTime shown;
				foreach (Control c in form.Controls)
					if (c is Label && DateTime.TryParse(c.Text, out shown) && Math.Abs((DateTime.Now - shown).TotalSeconds) < 3)
						clock = true;
				Assert.True(clock);
			}
			finally
			{
				TestHelper.Stop(form);
			}
			Assert.True(System.IO.File.Exists(RunningConfig.ConfigFile));
		}
	}
}
