/*
 * Mirrors the Win32 WINDOWPLACEMENT layout; length should hold the struct size.
 */
namespace Syrofen.Framework.Windows.Forms.Library
{
	public struct WINDOWPLACEMENT
	{
	    public int length;
	    public int flags;
	    public int showCmd;
	    public POINT ptMinPosition;
	    public POINT ptMaxPosition;
	    public RECT rcNormalPosition;
	}
}
