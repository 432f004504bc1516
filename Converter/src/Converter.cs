using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace MyTodo
{
	/// <summary>
	/// Plugin which adds an import of data files written by older releases.
	/// </summary>
	public class Converter : PluginBase
	{
		public override string Version
		{
			get
			{
				return "0.1";
			}
		}

		public bool IsCompressed(string FileName)
		{
			// this distincion is to be compatible with previous releases
			// If file has no name, it's saved compressed
			if (FileName.Length==0) return true;

			// find last dot in file name - gets complicated if we want to ignore directory name dots
			int DotPos;
			// A name without a dot, like a directory path "C:\dir.x\file", may still hit a dot in
			// a directory name.
			if ((DotPos=FileName.LastIndexOf("."))==-1) return true;	// dunno
			// .todo-files are treated as compressed
			if (FileName.Substring(DotPos)==".todo") return true;
			return false;
		}

		/// <summary>
		/// Index 1 places the entry second in the import menu.
		/// </summary>
		MenuItem m_todo_import_old=new MenuItem();

		public Converter(MainController Main)
		{
			try
			{
				m_todo_import_old.Text="Pre MyTodo 1.1 Files";
				m_todo_import_old.Click+=new EventHandler(m_todo_import_old_Click);
				Main.MyForm.m_todo_import.MenuItems.Add(m_todo_import_old);
				// the index takes effect only once the item is in the menu
				m_todo_import_old.Index=1;
			}
			catch (Exception E)
			{
				MessageBox.Show("Couldn't init Converter Plugin:\n"+E);
			}
		}

		private void m_file_imp_outlook_Click(object sender, System.EventArgs e)
		{
		}

		private void m_file_exp_outlook_Click(object sender, System.EventArgs e)
		{
		}

		private void m_todo_import_old_Click(object sender, System.EventArgs e)
		{
			// Init and configure dialog
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = Directory.GetCurrentDirectory();
			dlg.Filter = "Old MyTodo files (*.todo)|*.todo";

			// Show dialog to user
			DialogResult res = dlg.ShowDialog();
			if (res == DialogResult.Cancel) return; 

			// Open file and determine if it is compressed or not
			Stream st = new FileStream(dlg.FileName, FileMode.Open);
			if (IsCompressed(dlg.FileName))
			{
				// Wrapping replaces st, so closing st later also closes the underlying FileStream.
				st = new GZipInputStream(st);
			}

			// Quit if the filestream isn't readable
			if (st.CanRead == false)
			{
				st.Close();
				MessageBox.Show("Unable to read Todofile");
				return;
			}

			// Read the whole file in blocks
			int BlockSize=1024;
			byte[] Block = new byte[BlockSize];

			string FullFile="";
			MemoryStream Bytes = new MemoryStream();

			// Fill string with File; a file that is no old todo file is reported and closed
			try
			{
				while (BlockSize>0)
				{
					// Read may return fewer bytes than asked; the loop ends only when it returns 0,
					// and that 0 also becomes the next request size, so no extra call follows.
					BlockSize = st.Read(Block, 0, BlockSize);

					// The blocks are decoded together at the end, so a multi-byte character split
					// across a 1024-byte boundary stays whole.
					Bytes.Write(Block, 0, BlockSize);
				}
			}
			catch (Exception E)
			{
				MessageBox.Show("Unable to read Todofile:\n"+E.Message);
				return;
			}
			finally
			{
				st.Close();
			}
			FullFile = RunningConfig.FileEncoding.GetString(Bytes.ToArray());

			Logger.Add("Read "+FullFile.Length+" Bytes.", Logger.Verbosity.MEDIUM);

			Logger.Add("Data is:\r\n======================================\r\n", Logger.Verbosity.VERYHIGH);
			Logger.Add(FullFile, Logger.Verbosity.VERYHIGH);
			Logger.Add("\r\n======================================\r\n", Logger.Verbosity.VERYHIGH);

			// Remove [Data] tag
			if (FullFile.IndexOf("[Data]") != -1)
			{
				// Takes the text after the "[Data]" line up to the first blank line or the end of
				// the file; if "[Data]" has no CRLF after it, the match fails and FullFile becomes
				// empty.
				Match match = Regex.Match(FullFile, @"\[Data\]\r\n(.*?)(\r\n\r\n|$)", RegexOptions.Singleline); // single line means . matches newlines
				FullFile = match.Groups[1].ToString();
			}

			RunningConfig.CurrentList.InterpretData(FullFile);
			RunningConfig.CurrentList.RefreshList();
		}
	}
}
