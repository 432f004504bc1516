using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text.RegularExpressions;
using CodeProject.SystemHotkey;
using System.Windows.Forms;
using MyTodo;

namespace Scraps
{
    /// <summary>
    /// The Plugin which handles scraps
    /// </summary>
    public class ScrapManager : MyTodo.PluginBase
    {
    	#region private Fields
        /// <summary>
        /// Resources embedded under "Scraps.Scraps" in this assembly. They supply the plug-in icon.
        /// </summary>
        private static ResourceManager rm = new ResourceManager(
            "Scraps.Scraps", System.Reflection.Assembly.GetExecutingAssembly());
        private CodeProject.SystemHotkey.SystemHotkey systemHotkey1;
        private ScrapForm sf;
        #endregion
    	#region public Fields
    	/// <summary>
        /// The todoitem under which the scraps are being put
        /// </summary>
        public TodoItem ScrapItem = null;
        /// <summary>
        /// Reference to the current open list
        /// </summary>
        public TodoList List;
        /// <summary>
        /// Imports the TreeView of the MainForm which is needed for the PathSelector
        /// </summary>
        public TreeView PathSelectorTreeView;

        #endregion
        #region .Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrapManager"/> class
        /// Sets up all important Configuration and Events to handle them
        /// </summary>
        /// <param name="Main"></param>
        public ScrapManager(MainController Main)
        {
            // Any failure here is shown in a message box instead of leaving the constructor.
            try
            {
                RunningConfig.AddSection("Scraps");
                // Defaults only. Stored values replace them once the config is loaded.
                RunningConfig.AddConfig("Scraps","hotkey",Keys.S | Keys.Control | Keys.Shift);
                RunningConfig.AddConfig("Scraps","scraptext","");
                RunningConfig.AddConfig("Scraps","opened", false);
                RunningConfig.AddConfig("Scraps","size", new Size(304, 304));
                // (-1, -1) means no saved position, so the form keeps its centred start position.
                RunningConfig.AddConfig("Scraps", "position", new Point(-1, -1));

                // The hotkey is registered and the window reopened only on ConfigLoaded, so stored
                // values are used rather than the defaults.
                RunningConfig.ConfigLoaded += new System.EventHandler(RunningConfig_ConfigLoaded);
                TodoList.TodoListCreated += new System.EventHandler(TodoList_Created);
                TodoList.TodoListClosed += new System.EventHandler(TodoList_TodoListClosed);
                this.PathSelectorTreeView = Main.MyForm.tview;
                Main.MyForm.Closing += new System.ComponentModel.CancelEventHandler(MyForm_Closing);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Records whether the scrap window was open, so ConfigLoaded reopens it next time. Closing
        /// it here also runs sf_Closed, which saves its text, position and size.
        /// </summary>
        void MyForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sf != null && sf.Visible)
            {
                RunningConfig.SetConfig("Scraps", "opened", true);
                sf.Close();
            }
            else
                RunningConfig.SetConfig("Scraps", "opened", false);
        }
        /// <summary>
        /// Runs on the finalizer thread, at a time the garbage collector picks.
        /// </summary>
        ~ScrapManager()
        {
            RunningConfig.SaveSection("Scraps");
            if (components != null)
            {
                components.Dispose();
            }
        }
        #endregion .Ctor
        #region Public Properties
        
        public override String Version
        {
        	get
        	{
        		return "0.2";
        	}
        }
        
        /// <summary>
        /// Returns the Icon for the Plugin Category list
        /// </summary>
        public Bitmap Icon
        {
            get
            {
                return (Bitmap)rm.GetObject("Scraps");
            }
        }
        /// <summary>
        /// Enables the Configuration Tab for this Plugin
        /// </summary>
        public bool Configurable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Manages the systemHotkeys and sets them
        /// </summary>
        public Keys HotKey
        {
            get
            {
                // The config must hold a Keys value, or this cast throws.
                return (Keys)RunningConfig.GetConfig("Scraps", "hotkey");
            }
            set
            {
                // An unchanged value does nothing, so the hotkey is not registered again.
                if (value == (Keys)RunningConfig.GetConfig("Scraps", "hotkey"))
                    return;
                RunningConfig.SetConfig("Scraps", "hotkey", value);
                ApplyHotKey(value);
            }
        }

        /// <summary>
        /// Handles the technical handling to Save and Get the Text from the Plugins
        /// Configfile. '\r\n' is written as '&newline;' because it is not written
        /// good otherwise
        /// </summary>
        public string ScrapText
        {
            get
            {
                // Stored line breaks are escaped. "a\r\nb" (or "a\nb", as a text box under Mono
                // gives) is kept as "a&newline;b" and read back as "a\r\nb".
                return ((string)RunningConfig.GetConfig("Scraps", "scraptext")).Replace("&newline;", "\r\n");
            }
            set
            {
                RunningConfig.SetConfig("Scraps", "scraptext",
                                        value.Replace("\r\n", "&newline;").Replace("\n", "&newline;"));
                // Each assignment writes the text to the config file at once, not only when the
                // section is saved.
                RunningConfig.SaveValue("Scraps", "scraptext");
            }
        }
        #endregion Public Properties

        #region private 
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        /// <summary>
        /// Applies a given Hotkey
        /// </summary>
        /// <param name="key"></param>
        public void ApplyHotKey(Keys key)
        {
            // A new SystemHotkey is built only when none exists or the current one is not
            // registered. The Pressed handler is attached only to a new instance, so a reused one
            // never gets a second subscription.
            if (systemHotkey1 == null || !systemHotkey1.IsRegistered)
            {
                this.systemHotkey1 = new CodeProject.SystemHotkey.SystemHotkey(this.components);
                this.systemHotkey1.Shortcut = key;
                this.systemHotkey1.Pressed += new System.EventHandler(this.systemHotkey1_Pressed);
            }
            else
            {
                this.systemHotkey1.Shortcut = key;
            }
        }
        /// <summary>
        /// Applies the Hotkey and initializes the Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void systemHotkey1_Pressed(object sender, EventArgs e)
        {
            // The hotkey toggles: pressing it while the window is visible closes it.
            if (sf != null && sf.Visible)
            {
                sf.Close();
                return;
            }
            // A new form is built each time, because a closed modeless form cannot be shown again.
            sf = new ScrapForm();
            sf.OnButonPress += new System.EventHandler(this.ScrapForm_ButtonPressed);
            sf.Closed += new System.EventHandler(this.sf_Closed);
            sf.TopMost = true;
            sf.ScrapText = ScrapText;
            Point pnt =(Point)RunningConfig.GetConfig("Scraps", "position");

            // Manual is needed, or the form's CenterScreen start position overrides Location.
            if (pnt.X != -1 || pnt.Y != -1)
            {
                sf.StartPosition = FormStartPosition.Manual;
                sf.Location = pnt;
            }

            sf.Size = (Size)RunningConfig.GetConfig("Scraps", "size");
            sf.Show();
            // Brings the window forward, since the hotkey may be pressed while another application
            // has focus.
            sf.Activate();
        }
        /// <summary>
        /// Handles the ButtonPressed Event and decides what to do with the Text, moves it
        /// as scrap to the "Scraps" Todoitem or opens the Pathselector and inserts it to
        /// the defined place.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ScrapForm_ButtonPressed(object sender, System.EventArgs e)
        {
            if (List == null)
            {
                MessageBox.Show("There is no list opened where I could add the item", "MyTodo",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The sender is the form that raised the event. This local hides the sf field.
            ScrapForm sf = (ScrapForm)sender;
            ScrapText = sf.ScrapText;
            // The name is the first whitespace-separated word. "Buy milk" gives "Buy". Text that
            // starts with whitespace gives an empty name.
            String[] LineList = Regex.Split(ScrapText, "\\s");
            string name = LineList[0];

            // Long names are cut to 12 characters plus "...". A 20-character word becomes 15
            // characters.
            if (name.Length > 15) name = name.Substring(0, 12) + "...";

            if (sf.Selection == 1)
            {
                // The cached notes item is reused only while it belongs to the open list and was
                // not deleted. Otherwise an item named "Scraps" is looked up in List.Items and
                // created if none is found.
                if (ScrapItem == null || ScrapItem.ParentTodoList != List || !List.Items.Contains(ScrapItem))
                {
                    bool found = false;
                    foreach (TodoItem item in List.Items)
                    {
                        if (item.Name == "Scraps")
                        {
                            ScrapItem = item;
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        ScrapItem = List.NewItem("Scraps", null, false);
                    }
                }
                TodoItem newItem = List.NewItem(name, ScrapItem, false);
                newItem.Description = ScrapText;
                // Only a filed scrap clears the window. If the path dialog is cancelled, the text
                // stays.
                sf.ScrapText = "";
            }
            if (sf.Selection == 2)
            {
                PathSelectorForm psf = new PathSelectorForm(PathSelectorTreeView);
                psf.TodoName = name;
                psf.ShowDialog();
                if (psf.Save == true)
                {
                    TodoItem newItem = List.NewItem(psf.TodoName, psf.ParentItem, false);
                    newItem.Description = ScrapText;
                    sf.ScrapText = "";
                }
            }
        }
        /// <summary>
        /// Handles the TodoList_Created event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TodoList_Created(object sender, System.EventArgs e)
        {
            // The sender is the list just created, which becomes the target for new items.
            List = (TodoList)sender;
        }
        /// <summary>
        /// Handles the TodoList_TodoListClosed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TodoList_TodoListClosed(object sender, System.EventArgs e)
        {
            List = null;
        }
        /// <summary>
        /// Opens the Configuration Dialog
        /// </summary>
        public override void Configure()
        {
            // Clears the live shortcut so the keys pressed in the dialog do not trigger it. The
            // stored key is applied again however the dialog closes, also after OK with the key
            // unchanged.
            systemHotkey1.Shortcut = (Keys)Shortcut.None;
            ScrapConfig scfg = new ScrapConfig(this);
            scfg.ShowDialog();
            ApplyHotKey(HotKey);
            // The new hotkey is kept in RunningConfig only until this call writes it out.
            RunningConfig.SaveValue("Scraps", "hotkey");
        }

        private void RunningConfig_ConfigLoaded(object sender, System.EventArgs e)
        {
            // Registers the stored hotkey and reopens the window if it was open when the
            // application last closed.
            ApplyHotKey(HotKey);
            if ((bool)RunningConfig.GetConfig("Scraps", "opened"))
            {
                systemHotkey1_Pressed(this, new EventArgs());
            }
        }

        private void sf_Closed(object sender, System.EventArgs e)
        {
            // The saved position and size are used the next time the hotkey opens the window.
            ScrapText = sf.ScrapText;
            RunningConfig.SetConfig("Scraps", "position", sf.Location);
            RunningConfig.SetConfig("Scraps", "size", sf.Size);
        }
        #endregion
    }
}
