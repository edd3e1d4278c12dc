/*
 * A ComboBox that discards the Enter character before normal message handling and passes every
 * other message to the base ComboBox.
 */
using System.Windows.Forms;


namespace Syrofen.Mapping.Forms.Components
{
    public class ComboBoxEx : ComboBox
    {
        private const int WM_CHAR = 0x0102;
        public ComboBoxEx() : base()
        {
        }

        public override bool PreProcessMessage(ref Message m)
        {
            if (m.Msg == WM_CHAR)
            {
                // 13 is the carriage return sent by the Enter key.
                if ((int)m.WParam == 13)
                {
                    // Returning true marks the message as handled, so it is not dispatched to the
                    // control.
                    return true;
                }
            }
            return base.PreProcessMessage(ref m);
        }
    }//End class combobox

}
