/*
 * Wraps one trapped keyboard message: the constructor records the modifier keys WPF reports at
 * that moment, converts the virtual-key code to a WPF Key, and maps the message id in wParam to a
 * KeyEventType.
 */
using System.Windows.Input;

namespace Syrofen.Framework.UI.Integration
{
	/// <summary>Manages information about a keydown event that has been trapped.(summary)</summary>
	internal class KeyboardHookKeyEvent
	{
		public KeyboardHookKeyEvent( int vkCode, int wParam )
		{
			this.ModifierKeys = Keyboard.Modifiers;

			this.Initialize( vkCode, wParam );
		}


		#region Properties

		public Key Key { get; private set; }
		public KeyEventType KeyEventType { get; private set; }
		public ModifierKeys ModifierKeys { get; private set; }

    #endregion

		#region Methods

		private void Initialize( int vkCode, int wParam )
		{
			this.Key = KeyInterop.KeyFromVirtualKey( vkCode );

      // Define system-wide key messages.
      const int WM_KEYDOWN = 0x0100;
      const int WM_KEYUP = 0x0101;
      const int WM_SYSKEYDOWN = 0x0104;
      

			// Only these three message ids are recognized; any other wParam value becomes Other.
			if( WM_KEYDOWN == wParam )
			{
				this.KeyEventType = KeyEventType.KeyDown;
			}
			else if( WM_KEYUP == wParam )
			{
				this.KeyEventType = KeyEventType.KeyUp;
			}
			else if( WM_SYSKEYDOWN == wParam )
			{
				this.KeyEventType = KeyEventType.SysKeyDown;
			}
			else
			{
				this.KeyEventType = KeyEventType.Other;
			}
		}

		#endregion
	}

    internal enum KeyEventType
    {
        /// <summary>
        /// KeyDown through SysKeyUp are single bits (1, 2, 4, 8), and Other is zero.
        /// </summary>
        Other = 0,
        KeyDown = 1,
        KeyUp = 1 << 1,
        SysKeyDown = 1 << 2,
        SysKeyUp = 1 << 3
    }
}
