using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// A TextBox that records a key combination instead of text: key presses are swallowed and the
    /// box shows the combination, e.g. "CTRL + SHIFT + S".
    /// </summary>
    public class HotKeyBox : TextBox
    {
        Keys _lastkey;
        /// <summary>
        /// Gets or sets the value of the defined hotkey
        /// </summary>
        public Keys LastKey
        {
            get
            {
                return _lastkey;
            }
            set
            {
                _lastkey = value;
                SetText(value);
            }
        }
        /// <summary>
        /// Called if a key has been pressed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            SetKey(e, true);
            e.Handled = true;
        }
        /// <summary>
        /// Called if a key has been released
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            SetKey(e, false);
            e.Handled = true;
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Marks the character as handled so no typed character lands in the box.
            e.Handled = true;
        }
        /// <summary>
        /// Sets the hotkey by the given keydata
        /// </summary>
        /// <param name="e"></param>
        /// <param name="down"></param>
        void SetKey(KeyEventArgs e, bool down)
        {
        	Keys key = 0;

        	// A modifier pressed alone gives no key code, only its flag. Ctrl alone then yields
        	// Keys.Control with an empty key part.
        	if (e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.Menu &&
        	    e.KeyCode != Keys.ShiftKey)
        	{
        		key = e.KeyCode;
        	}

        	if (e.Control)
        		key = key | Keys.Control;

        	if (e.Alt)
        		key = key | Keys.Alt;

        	if (e.Shift)
        		key = key | Keys.Shift;

            // Only key down records the combination. Releasing keys leaves the last combination
            // shown.
            if (down)
            {
                _lastkey = key;
                SetText(LastKey);
            }
        }
        /// <summary>
        /// Changes the text of the hotkeybox
        /// </summary>
        /// <param name="byKey"></param>
        void SetText(Keys byKey)
        {
            string text = "";
            if ((byKey & Keys.Control) != 0)
                text += " + CTRL";
            if ((byKey & Keys.Alt) != 0)
                text += " + ALT";
            if ((byKey & Keys.Shift) != 0)
                text += " + SHIFT";
            // Clears the modifier bits so only the key code remains.
            Keys rest = byKey &
                ~Keys.Control &
                ~Keys.Alt &
                ~Keys.Shift;
            if (rest != 0)
                text += " + " + rest.ToString();
            // Cuts the leading " + ". For Keys.None the text is empty and so is the box.
            this.Text = text.Length != 0 ? text.Substring(3) : "";
        }
    }
}
