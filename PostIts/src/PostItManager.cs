namespace MyTodo {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	
	
	public class PostItManager : PluginBase { 
		public System.Drawing.Bitmap Icon { 
			get { 
				return (System.Drawing.Bitmap)rm.GetObject("post-it_tiny"); 
			} 
		} 
		private TodoList MyList;
		public static System.Drawing.Font PostItFontTitle{
			set{
				// The config is written only when the stored font object differs from the new
				// value. The getter reads the same "Post-Its" key back.
				if(((Font)(RunningConfig.GetConfig( "Post-Its", "font.title"))) != value){
					RunningConfig.SetConfig( "Post-Its", "font.title", value);		
				}
			}
			get{return (Font)(RunningConfig.GetConfig( "Post-Its", "font.title"));}
		}
		public static System.Drawing.Font PostItFontBody{
			set{
				if(((Font)(RunningConfig.GetConfig( "Post-Its", "font.text"))) != value){
					RunningConfig.SetConfig( "Post-Its", "font.text", value);		
				}
			}
			get{return (Font)(RunningConfig.GetConfig( "Post-Its", "font.text"));}
		}
		
		
		/// <summary>
		/// Open notes, in the order their values are written. The four saved lists are parallel, so
		/// a note's position in this list ties its tag, location, settings and size together.
		/// </summary>
		private ArrayList PostIts = new ArrayList();
		private MenuItem	ctx_todo_postit = new MenuItem();
		
		/// <summary>
		/// The bitmaps are loaded once, shared by every instance, and disposed in the finalizer.
		/// </summary>
		private static System.Resources.ResourceManager rm = new System.Resources.ResourceManager("PostIts.MyTodo.PostItForm" , System.Reflection.Assembly.GetExecutingAssembly());
		public static System.Drawing.Bitmap Small = (Bitmap)rm.GetObject("post-it_small");
		public static System.Drawing.Bitmap Medium = (Bitmap)rm.GetObject("post-it_normal");
		public static System.Drawing.Bitmap Big = (Bitmap)rm.GetObject("post-it_huge");
		
		public PostItManager (MainController Main)	{
			try{
				// Registers the section and the default fonts that the font properties read and
				// write.
				RunningConfig.AddSection("Post-Its");
				RunningConfig.AddConfig("Post-Its",	"font.title" , new Font("Verdana", 11, FontStyle.Bold ));
				RunningConfig.AddConfig("Post-Its",	"font.text" , new Font("Verdana", 11));
				
				MenuItem	sep = new MenuItem();
				sep.Index = 10;
				sep.Text = "-";
				Main.MyForm.ctx_todo.MenuItems.Add(sep);
				
				ctx_todo_postit.Index = 11;
				ctx_todo_postit.Shortcut = Shortcut.F8;
				ctx_todo_postit.Text = "As Post-It Note";
				ctx_todo_postit.Click += new EventHandler(this.Tree_ShowPostIt);
				Main.MyForm.ctx_todo.MenuItems.Add(ctx_todo_postit);
				
				Main.MyForm.ControlsCheck += new ControlsCheckEventHandler(this.CheckForms);
				TodoList.TodoListRead += new TodoListReadEventHandler(this.OnDataRead);
				TodoList.TodoListWrite += new TodoListWriteEventHandler(this.OnDataWrite);
				TodoList.TodoListClosed += new EventHandler(this.OnTodoListClosed);
				TodoList.TodoListCreated += new EventHandler(this.OnTodoListCreated);
				PostIt.ItemDisposed += new EventHandler(this.OnItemDisposed);

				MyList = RunningConfig.CurrentList; 						
			}
			catch(Exception e) {
				MessageBox.Show(e.ToString());
			}
		}

		public void OnTodoListClosed(Object sender, EventArgs e){
			// Only a close of the list this manager tracks disposes the notes.
			if(this.MyList == (TodoList)sender){
				ClosePostIts();
				this.MyList = null;
			}
		}

		public void OnTodoListCreated(Object sender, EventArgs e){
			this.MyList = (TodoList)sender;
		}

		public void OnItemDisposed(Object sender, EventArgs e){
			this.PostIts.Remove(sender);
		}

		public void OnDataRead(Object sender, DataReadEventArgs e){
			if (e.IsImport){
				Logger.Add("PostIts: Notice that importing of PostIts is not available yet", Logger.Verbosity.LOW);
				return;
			}

			// Tracking is cleared first, so a temporary list or a CSV read leaves no tracked list.
			this.MyList = null;
			
			if(((TodoList)sender).IsTemporary) return;			

			if(e.Format == FileFormat.CSV){
				Logger.Add("PostIts: No todofile, loading skipped");
				return;
			}
			MyList = (TodoList)sender;
			try{
				cs_Zip.ZipArchive Archive = (cs_Zip.ZipArchive)e.Data;
				if (!Archive.Contains("postits")){
					Logger.Add("PostIts: No PostIt file found", Logger.Verbosity.LOW);
					return;
				}
				Logger.Add("PostIts: Reading PostIts...", Logger.Verbosity.MEDIUM);

				// The whole entry is read into one buffer and decoded with the configured file
				// encoding before INI parsing.
				byte[] inibuffer = new byte[Archive["postits"].Length];
				Archive["postits"].Read(inibuffer, 0, inibuffer.Length);
				cs_IniHandlerDevelop.IniStructure PostItData = cs_IniHandlerDevelop.IniStructure.ReadInifromString(RunningConfig.FileEncoding.GetString(inibuffer));
				if (PostItData.GetValue("Post-Its","postits.tags").Trim() != ""){
					string[] TaskIDs = PostItData.GetValue("Post-Its","postits.tags").Split(',');
					// Locations holds two numbers per note, X then Y. With tags "3,7" and
					// positions "12,40,300,80", note 3 opens at (12,40) and note 7 at (300,80).
					string[] Locations =  PostItData.GetValue("Post-Its", "postits.positions").Split(',');
					string[] Settings = PostItData.GetValue("Post-Its", "postits.settings").Split(',');
					string[] Sizes;
					// Files without a sizes key fall back to Automatic for every note.
					if (PostItData.GetValue("Post-Its", "postits.sizes") != null){
						Sizes = PostItData.GetValue("Post-Its", "postits.sizes").Split(',');
					} else {
						Sizes = null;
					}
					for(int i = 0; i < TaskIDs.Length; i++){
						// A note whose item is gone from the list is left out.
						if(MyList.Items.GetItemByIndex(Convert.ToInt32(TaskIDs[i])) == null) continue;
						GraphicsSize CurrentSize;
						if (Sizes != null){
							CurrentSize = (GraphicsSize) System.Enum.Parse(typeof(GraphicsSize), Sizes[i]);
						} else {
							CurrentSize = GraphicsSize.Automatic;
						}
						PostIt CurrentItem = new PostIt(MyList, Convert.ToInt32(TaskIDs[i]), new Point(Convert.ToInt32(Locations[2*i]), Convert.ToInt32(Locations[2*i+1])),Convert.ToInt32(Settings[i]), CurrentSize);
						this.PostIts.Add(CurrentItem);
						Logger.Add("PostIts: PostIt for item " + TaskIDs[i] + " created at position " + CurrentItem.MyForm.Location.X + "," + CurrentItem.MyForm.Location.Y, Logger.Verbosity.VERYHIGH);
					}
				} else {
					Logger.Add("PostIts: No PostIts found", Logger.Verbosity.MEDIUM);
				}
			}
			catch (Exception er) {
				MessageBox.Show("PostIts: Failed to open PostIts\n"+ er.ToString());
			}
		}
		
		public void OnDataWrite(Object sender, DataWriteEventArgs e){
			// Exports are skipped, and only zip archive targets get the entry.
			if (e.WriteType == WritingType.Export) return;
			if(e.Data.GetType() != typeof(cs_Zip.ZipArchive)) return;
			MyList = (TodoList)sender;
			string postits = "";
			string locations = "";
			string settings = "";
			string sizes = "";
			foreach(PostIt post in this.PostIts){
				if(postits.Length>0)postits+=",";
				postits+=post.MyForm.Tag;
				if(locations.Length>0)locations+=",";
				Point p = post.MyForm.Location;
				locations+=p.X + "," + p.Y;
				if(settings.Length>0)settings+=",";
				// Bit 0 is TopMost and bit 1 is sticking to the desktop, so a topmost note stuck
				// to the desktop saves 1 | 2 = 3. Loading passes this integer back to the PostIt
				// constructor.
				settings+=""+ (Convert.ToInt32(post.MyForm.TopMost) | (Convert.ToInt32(post.MyForm.Sticker.SticksToDesktop) << 1));
				if(sizes.Length>0)sizes+=",";
				// The enum name is saved as text, and reading turns it back into a value with
				// Enum.Parse.
				sizes+=""+ post.MyForm.PostItSize.ToString();
			}
			cs_IniHandlerDevelop.IniStructure PostItData = new cs_IniHandlerDevelop.IniStructure();
			PostItData.AddCategory("Post-Its");
			PostItData.AddValue("Post-Its", "postits.tags", postits);
			PostItData.AddValue("Post-Its", "postits.positions", locations);
			PostItData.AddValue("Post-Its", "postits.settings", settings);
			PostItData.AddValue("Post-Its", "postits.sizes", sizes);
			
			cs_Zip.ZipArchive Archive = (cs_Zip.ZipArchive)e.Data;
			byte[] inibuffer = RunningConfig.FileEncoding.GetBytes(cs_IniHandlerDevelop.IniStructure.WriteIni2String(PostItData));
			Archive["postits"].Write(inibuffer, 0, inibuffer.Length);
			Logger.Add("PostIt Data written.", Logger.Verbosity.VERYHIGH);
			
		}
		
		public void CheckForms(Object sender, ControlsCheckEventArgs e){
			// A selected item enables the entry even when ListOpened is false, because the second
			// check runs after the first.
			if(!e.ListOpened || !(e.ItemSelected)){
				ctx_todo_postit.Enabled = false;
			}
			if(e.ItemSelected){
				ctx_todo_postit.Enabled = true;
			}
		}
		
		public void Tree_ShowPostIt(Object sender, EventArgs e){
			if(RunningConfig.CurrentList.SelectedItem != null){
				PostIt ShowItem;
				// An item that already has a note gets that note back: it is released from the
				// desktop, kept in bounds and refreshed, so no second note is made.
				if((ShowItem = this.PostItByIndex(RunningConfig.CurrentList.SelectedItem.Index))!=null){
					ShowItem.MyForm.Sticker.ReleaseFromDesktop();
					ShowItem.CheckBounds();
					ShowItem.Refresh();
				}else{
					ShowItem = new PostIt(RunningConfig.CurrentList.SelectedItem);
					this.PostIts.Add(ShowItem);
					// Marking the list changed makes sure the new note is written on the next
					// save.
					RunningConfig.CurrentList.HasChanged = true;
				}
			}
		}
		
		public void RefreshPostIts(){
			foreach(PostIt post in this.PostIts){
				post.Refresh();
			}

		}
		
		/// <summary>
		/// Linear search by the note's item index; it returns the first match, or null.
		/// </summary>
		public PostIt PostItByIndex(int idx){
			foreach(PostIt post in this.PostIts){
				if(post.MyForm.Note.Index == idx) return post;
			}
			return null;
		}
		
		public void ClosePostIts(){
			// The loop always takes the first note. Removing it after Dispose makes the count
			// shrink whether or not disposal already took it out through ItemDisposed.
			while(this.PostIts.Count>0){
				PostIt post = (PostIt)PostIts[0];
				post.Dispose();
				this.PostIts.Remove(post);
			}
		}
		
		/// <summary>
		/// Disposes the remaining notes and the shared static bitmaps, which every instance uses.
		/// </summary>
		~PostItManager()
		{
			this.Dispose();
			Small.Dispose();
			Medium.Dispose();
			Big.Dispose();
		}
		
		public void Dispose() {
			this.ClosePostIts();
		}
		
	}
	
	/// <summary>
	/// The names are saved as text in the sizes list, and Automatic is used when no size was saved.
	/// </summary>
	public enum GraphicsSize{
		Small,
		Medium,
		Big,
		Automatic,
		
	}
}
