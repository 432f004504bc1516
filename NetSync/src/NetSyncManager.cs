namespace MyTodo
{
	using System;
	using System.Windows.Forms;
	
	/// <summary>
	/// Keeps the NetSync settings: the server address and the proxy with its login.
	/// </summary>
	public class NetSyncManager : PluginBase
	{
		/// <summary>
		/// The proxy to the server, null when none is used.
		/// </summary>
		public static System.Net.WebProxy proxy = null;
		
		/// <summary>
		/// Extra entropy for the encryption of the proxy login.
		/// </summary>
		public static string entropy = "MyTodo.NetSync";
		
		public NetSyncManager(MainController Main)
		{
			try
			{
				RunningConfig.AddSection("NetSync");
				RunningConfig.AddConfig("NetSync", "server.url", "");
				RunningConfig.AddConfig("NetSync", "proxy.address", "");
				RunningConfig.AddConfig("NetSync", "proxy.user", "");
				RunningConfig.AddConfig("NetSync", "proxy.password", "");
				RunningConfig.AddConfig("NetSync", "proxy.domain", "");
				
				// The stored values replace the defaults only after all plug-ins are constructed.
				RunningConfig.ConfigLoaded += new EventHandler(this.RunningConfig_ConfigLoaded);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}
		
		public override bool Configurable
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Shows the settings dialog.
		/// </summary>
		public override void Configure()
		{
			NetSyncConfig cfg = new NetSyncConfig();
			cfg.ShowDialog();
			cfg.Dispose();
		}
		
		/// <summary>
		/// Builds the proxy from the stored address and the decrypted login.
		/// </summary>
		private void RunningConfig_ConfigLoaded(object sender, EventArgs e)
		{
			string address = (string)RunningConfig.GetConfig("NetSync", "proxy.address");
			if(address == "") {
				proxy = null;
				return;
			}
			proxy = new System.Net.WebProxy(address, true);
			
			string user = (string)RunningConfig.GetConfig("NetSync", "proxy.user");
			if(user == "") return;
			string password;
			try
			{
				user = DPAPI.Decrypt(user, entropy);
				password = DPAPI.Decrypt((string)RunningConfig.GetConfig("NetSync", "proxy.password"), entropy);
			}
			catch(Exception)
			{
				// Stored on another machine or damaged: the login stays empty.
				user = "";
				password = "";
			}
			proxy.Credentials = new System.Net.NetworkCredential(user, password,
				(string)RunningConfig.GetConfig("NetSync", "proxy.domain"));
		}
	}
}
