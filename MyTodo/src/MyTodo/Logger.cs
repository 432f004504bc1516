using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace MyTodo
{
	/// <summary>
	/// Summary description for Logger.
	/// </summary>
	public class Logger
	{
		private static Timer LogDeleter = new Timer();
		private static StatusBarPanel p;
		private static DateTime LastLog;
		private static DateTime LastAdd;
		public static ArrayList LogMessages = new ArrayList();
		private static bool LogFileWriteable;
		private static string LogFile = Path.Combine(RunningConfig.ConfigPath, "mytodo.log");

		/// <summary>
		/// A Title to show in the Log-Window and Add-Dialog
		/// </summary>
		public static string Title;
		/// <summary>
		/// The Interval in miliseconds in which Log's get deleted
		/// 0 for forever
		/// </summary>
		public static int Interval = 5000;
		/// <summary>
		/// Occurs when a log is added
		/// </summary>
		public static event LogAddedEventHandler LogAdded;

		/// <summary>
		/// initializes the Logger
		/// </summary>
		/// <param name="p">The Statusbarpanel in wich Logging should be shown</param>
		public static void Initialize(StatusBarPanel p)
		{
			Logger.p = p;

			// The timer stays off until the first level-0 message is shown in the status bar.
			LogDeleter.Enabled = false;
			if(Interval > 0)
				LogDeleter.Interval = Interval;
			LogDeleter.Tick+=new EventHandler(LogDeleter_Tick);

			//check, if the LogFile is writeable
			if(RunningConfig.DebugLevel > 0)
			{
				LogFileWriteable = true;
				Directory.CreateDirectory(RunningConfig.ConfigPath);
				DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(LogFile));
				if((di.Attributes & FileAttributes.ReadOnly) != 0)
					LogFileWriteable = false;
				else
				{
					FileInfo fi = new FileInfo(LogFile);
					if(fi.Exists && (fi.Attributes & FileAttributes.ReadOnly) != 0)
						LogFileWriteable = false;

					if(fi.Exists)
					{
						if( (fi.Attributes & FileAttributes.ReadOnly) != 0)
							LogFileWriteable = false;
						else
						{
							// Append opens an existing file without truncating it, so this probe
							// leaves the old content intact.
							FileStream file = new FileStream(LogFile, FileMode.Append);
							if(!file.CanWrite)
								LogFileWriteable = false;
							file.Close();
						}
					}
				}
			}
			// When the file is writeable, the previous run's log is deleted, so each session
			// starts with a fresh file.
			if(LogFileWriteable)
				File.Delete(LogFile);
			else
				Logger.Add("Log file is not writeable, so do not wonder why it's not there.");
		}
		/// <summary>
		/// The debug levels of messages that are only logged from that level on.
		/// </summary>
		public enum Verbosity
		{
			LOW = 1,
			MEDIUM = 2,
			HIGH = 4,
			VERYHIGH = 8,
		}

		public static void Add(string Message, Verbosity Level)
		{
			Add(Message, (int)Level);
		}

		public static void Add(string Message)
		{
			Add(Message, 0);
		}

		/// <summary>
		/// Adds the Log Message to the Log
		/// The Lognings is also ttriggered
		/// The Parameter occures too in LogAdded
		/// </summary>
		/// <param name="Message">the Message to log</param>
		/// <param name="DebugLevel">The Debuglevel Higher then the activ level will not be logged</param>
		public static void Add(string Message, int DebugLevel)
		{
			// Messages above the active level are dropped entirely: they are not stored, not
			// written and raise no event.
			if(RunningConfig.DebugLevel < DebugLevel)
				return;
			Log log = new Log(DateTime.Now, Message);

			LogMessages.Add(log);
			LogToFile(log);
			
			LastAdd = DateTime.Now;
			if(DebugLevel == 0)
			{
				// now show this Log to the User=> statusbar;)
				LogDeleter.Enabled = false;
				LogDeleter.Enabled = Interval > 0;
				if(p != null)
					p.Text = Message;
			}

			// trigger the event LogAdded
			if(LogAdded != null)
				LogAdded(null, new LogEventArgs(Message, DebugLevel));
		}
		/// <summary>
		/// if the interval schould not been 0, the Log in the Statusbarpanel
		/// will be deleted after some time
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void LogDeleter_Tick(object sender, EventArgs e)
		{
			p.Text = "";
			// This backdates LastLog by Interval milliseconds. With Interval 3000, it becomes now
			// minus 3 seconds.
			LastLog = DateTime.Now.Subtract(new TimeSpan(0, 0,0,0, Interval ));
			
			// disable this time after this event
			LogDeleter.Enabled = false;
		}
		
		private static void LogToFile(Log log)
		{
			if(LogFileWriteable)
			{
				// The writer is reopened and closed for every message, so each line is on disk
				// when Add returns.
				StreamWriter sr = new StreamWriter(LogFile,true);
				// Time parts are not zero-padded: 9:05:03.007 is written as [9:5:3:7].
				sr.WriteLine("["+log.date.Hour + ":" + log.date.Minute + ":" + log.date.Second + ":"+log.date.Millisecond + "] " + log.Message);
				sr.Close();
			}
		}
	} 
	/// <summary>
	/// This Struct stores the information about a Log
	/// </summary>
	public struct Log
	{
		public DateTime date;
		public string Message; 
		public Log(DateTime date, string Message)
		{
			this.date = date;
			this.Message = Message;
		}
	}
}
