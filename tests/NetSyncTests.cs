/*
 * Checks that the NetSync settings dialog writes its values into the NetSync section of the ini
 * file, and that NetSyncManager builds its proxy from them at the next start. Ok fills the
 * dialog's private controls and calls its OK handler directly. Restart stops the program, clears
 * the static proxy and starts again on the same file, so every read-back comes from disk. Ini
 * returns the file's raw text for checks on what is stored there.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// The NetSync settings: the dialog's OK, the stored section and NetSyncManager reading it back.
	/// </summary>
	public class NetSyncTests : IDisposable
	{
		MainForm Main;

		public NetSyncTests()
		{
			Main = TestHelper.Start();
		}

		public void Dispose()
		{
			TestHelper.Stop(Main);
		}

		static Control Field(object Target, string Name)
		{
			return (Control)TestHelper.Field(Target, Name);
		}

		/// <summary>Fills the dialog as a user does and presses OK.</summary>
		static void Ok(string Url, string Address, string Port, string User, string Password, string Domain)
		{
			NetSyncConfig dlg = new NetSyncConfig();
			Field(dlg, "txtbx_url").Text = Url;
			((CheckBox)Field(dlg, "chbx_proxy")).Checked = Address != null;
			// The proxy fields are filled only when an address is given and the login fields only
			// when a user is given, and the two check boxes follow the same nulls.
			if (Address != null)
			{
				Field(dlg, "txtbx_adress").Text = Address;
				Field(dlg, "txtbx_port").Text = Port;
				((CheckBox)Field(dlg, "chbx_needsauth")).Checked = User != null;
				if (User != null)
				{
					Field(dlg, "txtbx_user").Text = User;
					Field(dlg, "txtbx_pwd").Text = Password;
					Field(dlg, "txtbx_domain").Text = Domain;
				}
			}
			TestHelper.Call(dlg, "btn_ok_Click");
			dlg.Dispose();
		}

		/// <summary>Closes the program and starts it again on the same mytodo.ini.</summary>
		void Restart()
		{
			TestHelper.Stop(Main);
			// Cleared so that the proxy seen after the restart is built from the stored settings
			// and not kept from before.
			NetSyncManager.proxy = null;
			Main = TestHelper.Restart();
		}

		static string Ini
		{
			get { return File.ReadAllText(RunningConfig.ConfigFile); }
		}

		[Fact]
		public void SettingsAreStoredAndReadBackAtTheNextStart()
		{
			// Tools > Plugins... > NetSync > Configure, as the plug-in window calls it
			object plugin = null;
			// The plug-in is found by its full type name among the loaded plug-in objects.
			foreach (object p in RunningConfig.LoadedPluginClasses)
				if (p.GetType().FullName == "MyTodo.NetSyncManager")
					plugin = p;
			Assert.True((bool)plugin.GetType().GetProperty("Configurable").GetValue(plugin, null));
			// Configure opens the dialog modally, and Cancel closes it without changes.
			TestHelper.Answer(DialogResult.Cancel);
			plugin.GetType().GetMethod("Configure").Invoke(plugin, null);

			Ok("http://sync.example.org/todo", "proxy.example.org", "3128", "alice", "s3cret", "CORP");
			Assert.Contains("server.url=http://sync.example.org/todo", Ini);
			// Address and port are stored together as one URI with a trailing slash.
			Assert.Contains("proxy.address=http://proxy.example.org:3128/", Ini);
			Assert.Contains("proxy.domain=CORP", Ini);
			// user and password are stored encrypted
			Assert.DoesNotContain("alice", Ini);
			Assert.DoesNotContain("s3cret", Ini);

			Restart();
			NetSyncConfig dlg = new NetSyncConfig();
			Assert.Equal("http://sync.example.org/todo", Field(dlg, "txtbx_url").Text);
			Assert.True(((CheckBox)Field(dlg, "chbx_proxy")).Checked);
			Assert.Equal("proxy.example.org", Field(dlg, "txtbx_adress").Text);
			Assert.Equal("3128", Field(dlg, "txtbx_port").Text);
			Assert.True(((CheckBox)Field(dlg, "chbx_needsauth")).Checked);
			// After the restart, the dialog shows the user and password decrypted again.
			Assert.Equal("alice", Field(dlg, "txtbx_user").Text);
			Assert.Equal("s3cret", Field(dlg, "txtbx_pwd").Text);
			Assert.Equal("CORP", Field(dlg, "txtbx_domain").Text);
			dlg.Dispose();

			// authentication turned off with the proxy kept: no login is left stored
			Ok("http://sync.example.org/todo", "proxy.example.org", "3128", null, null, null);
			Restart();
			// With authentication turned off, the proxy has no credentials.
			Assert.Null(NetSyncManager.proxy.Credentials);
			dlg = new NetSyncConfig();
			Assert.False(((CheckBox)Field(dlg, "chbx_needsauth")).Checked);
			dlg.Dispose();
		}

		[Fact]
		public void WithoutProxyTheStoredEntriesAreEmptied()
		{
			Ok("http://sync.example.org/", "proxy.example.org", "8080", "bob", "pw", "HOME");
			Ok("http://sync.example.org/", null, null, null, null, null);
			// Without a proxy, the static proxy is null and each proxy key stays in the section
			// with an empty value.
			Assert.Null(NetSyncManager.proxy);
			foreach (string key in new string[] {"proxy.address", "proxy.user", "proxy.password", "proxy.domain"})
			{
				Assert.Equal("", RunningConfig.GetConfig("NetSync", key));
				// Carriage returns are removed so the check holds for either line ending.
				Assert.Contains(key + "=\n", Ini.Replace("\r", ""));
			}

			Restart();
			Assert.Null(NetSyncManager.proxy);
		}

		[Fact]
		public void ProxyWithoutLoginAndUndecryptableLogin()
		{
			// Even with an empty server URL the proxy is built, and the address and port are read
			// back as one full URI.
			Ok("", "proxy.example.org", "8080", null, null, null);
			Restart();
			Assert.Equal(new Uri("http://proxy.example.org:8080/"), NetSyncManager.proxy.Address);

			// an empty address: the dialog says so and stores nothing
			string shown = null;
			TestHelper.OnDialog(delegate(Form f) { shown = f.Text; f.DialogResult = DialogResult.OK; });
			Ok("http://other.example.org/", "", "8080", null, null, null);
			Assert.Equal("NetSync Settings", shown);
			Assert.DoesNotContain("other.example.org", Ini);
			// The proxy from before has no login, and the refused OK leaves it that way.
			Assert.Null(NetSyncManager.proxy.Credentials);

			// a login stored on another machine cannot be decrypted: the login stays empty
			RunningConfig.SetConfig("NetSync", "proxy.user", "bm90IGVuY3J5cHRlZA==");
			RunningConfig.SetConfig("NetSync", "proxy.password", "garbage");
			RunningConfig.SetConfig("NetSync", "proxy.domain", "CORP");
			RunningConfig.SaveSection("NetSync");
			Restart();
			NetworkCredential login = (NetworkCredential)NetSyncManager.proxy.Credentials;
			Assert.Equal("", login.UserName);
			Assert.Equal("", login.Password);
			Assert.Equal("CORP", login.Domain);
		}
	}
}
