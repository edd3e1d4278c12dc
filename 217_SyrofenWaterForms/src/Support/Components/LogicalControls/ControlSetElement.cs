/*
 * Holds one row of the control-set grid: the logical control's id, its summary text, and the text
 * of its if, then and else parts. ControlSetElementManager fills these in when it loads and shows
 * them as columns of the same names.
 */
namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class ControlSetElement
    {
        public ControlSetElement(int controlID, string controlDescription, string ifStatement, string thenStatement, string elseStatement)
        {
            ControlID = controlID;
            ControlDescription = controlDescription;
            IfStatement = ifStatement;
            ThenStatement = thenStatement;
            ElseStatement = elseStatement;
        }

        public int ControlID
        {
            get;
            set;
        }


        public string ControlDescription
        {
            get;
            set;
        }


        public string IfStatement
        {
            get;
            set;
        }


        public string ThenStatement
        {
            get;
            set;
        }


        public string ElseStatement
        {
            get;
            set;
        }

    }
}
