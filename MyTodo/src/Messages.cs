/// <summary>
/// Numeric Win32 values: the system-command window message and menu item flags, several sharing
/// zero.
/// </summary>
public enum WindowMessages
{
  wmSysCommand = 274	
}//*****

public enum ItemFlags				//UINT 
{
		mfUnchecked = 0, 
		mfString = 0, 
		mfDisabled = 2, 
		mfGrayed = 1, 
		mfChecked = 8, 
		mfPopup = 16, 
		mfBarBreak = 32, 
		mfBreak = 64, 
		mfByPosition = 1024, 
		mfByCommand = 0, 
		mfSeparator = 2048 
}
