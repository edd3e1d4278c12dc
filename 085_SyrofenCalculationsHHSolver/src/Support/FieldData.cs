using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// FormTokenizer - Vars to be used with DataToChanTok, ChanTokToData, ChanTokToFormInputs.
    /// </summary>
    /// <remarks></remarks>
    public struct FieldData
    {
        /// <summary>
        /// Form state shared by the channel tokenizer and form-input routines.
        /// </summary>
        public int mDown;             // number of the FormFields button that was pressed

        public int noVscroll;         // flag to turn off vscroll event code

        public int NavKey;            //  nav or keypress code
        public int Extended;          //  indicates F9 has been pressed during F6 - report option settings
        public int F3flag;            //  flag F3 stuff
        public string ThisForm;       //  name of master form that is currently loaded
        public DataType FormType;     //  type of master form
        public DataType ParentType;   //  type of parent form
        public string FormID;         //  label associated with current form
        public int HelpForm;          //  helpfile index for each form
        public int HelpField;         //  help file index for each field
        public int FieldType;         //  numeric code for field type
        public int FieldLength;       //  number of positions in form input
        public double RangeLo;       //  minimum value for Range type
        public double RangeHi;       //  maximum value for Range type
        public int error_Renamed;          //  error code for bad form input
        public int KeyPress;          //  set when a key is pressed during text entry in form Fields
        public int Index;             //  last list item index
        public double Tstep;         //  current timestep length = peakstep = NRstep
        public int tlen;                //  Length of time input
        public int LastListIndex;     //  List box control
        public int LastListIndex2;    //  separate list box control for storm window hyetographs         //  List box control (main table)
        public int LastFldIndex;      //  text field control
        public int EditTable;         //  Indicates if table entered from editable data field or from computation collection
        public int F4DontPrompt;      //  F4 from data edit forms shouldn't prompt to save changes if default browser is not Jupiter
        public int NoEsc;             //  no escape allowed flag
        public int List2ok;
        public int Flag;              //  ComboBox-related
        public int ClickDown;
        public int LoadFlag;
        public int nCombos;
        public int hidden;
        public int MaxScreens;
        public int nFmt;              //  Form-header NAVIGATION
        public int[] flength;
        public string[] fmt;
        public FieldType[] TypeNum;
        public int[] units;
        public string[] prec;
        public int[] strt;
        public string TWval;
        public int DeleteSpecial;
        /// <summary>
        /// Use this instead of the default constructor, because the default leaves every per-field
        /// array null. Each array has 11 slots, indexed by field number.
        /// </summary>
        public static FieldData New()
        {
            FieldData obj = new FieldData();
            obj.flength = new int[11];
            obj.fmt = new string[11];
            obj.TypeNum = new FieldType[11];
            obj.units = new int[11];
            obj.prec = new string[11];
            obj.strt = new int[11];
            return obj;
        }
    }
}
