/*
 * Holds the TRANSECTS section as a flat row list in which each transect is a blank separator row,
 * an NC row, an X1 row and then GR rows. It provides the row factories that SwmmTransectBuilder
 * calls and a lookup that reads one transect's rows back by label. NC and X1 rows come from
 * private subsection templates, while the section's own fields describe the GR rows.
 */
using System.Collections.Generic;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Irregular channel transects for conduits
    /// </summary>
    public class SwmmTransectsInputSection : SwmmInputTableSectionIrregular
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmTransectsInputSection" /> class.
        /// </summary>
        public SwmmTransectsInputSection()
            : base("TRANSECTS")
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Makes an X1 row from the X1 template and appends it; callers add it right after the NC
        /// row so that FindIndexOfTransect can locate the transect.
        /// </summary>
        public SwmmInputRow GetX1Row()
        {
            SwmmInputRow row = X1Section.NewInputRow();
            InputRows.Add(row);
            return row;
        }

        /// <summary>
        /// The blank row goes in first so each transect starts after a separator, which
        /// GetTransectRows treats as the end of the previous transect.
        /// </summary>
        public SwmmInputRow GetNcRow()
        {
            SwmmInputRow row = NCSection.NewInputRow();
            InputRows.Add(new BlankSwmmRow());
            InputRows.Add(row);
            return row;
        }

        /// <summary>
        /// Collects rows from the transect's NC row up to the next blank row or the end of the
        /// list. An unknown label gives -1, which fails the loop test, so the result is an empty
        /// array.
        /// </summary>
        public SwmmInputRow[] GetTransectRows(string label)
        {
            int x1StartIndex = FindIndexOfTransect(label);
            List<SwmmInputRow> returnRows = new List<SwmmInputRow>();
            for (int i = x1StartIndex; i >= 0 && i < InputRows.Count; i++)
            {
                if (InputRows[i] is BlankSwmmRow)
                {
                    break;
                }
                returnRows.Add(InputRows[i]);
            }
            return returnRows.ToArray();  
        }

        /// <summary>
        /// Returns the index of the row before the matching X1 row, which is its NC row, so the
        /// collected rows include the NC card. Blank rows are skipped before GetValue is called on
        /// them, and a match at index 0 would return -1 and read as not found.
        /// </summary>
        private int FindIndexOfTransect(string label)
        {
            for (int i = 0; i < InputRows.Count; i++)
            {
                SwmmInputRow row = InputRows[i];
                if (row is BlankSwmmRow == false
                    && row.GetValue(CARD_LABEL) == "X1"
                    && row.GetValue(SwmmTransectsX1SubSection.CX_LABEL) == label)
                {
                    return i-1;
                }
            }
            return -1;
        }
        #endregion Properties

        #region Field properties
        /// <summary>
        /// Card label column of the GR rows; its default is "GR".
        /// </summary>
        public const string CARD_LABEL = "CardLabel";
        /// <summary>
        /// Station (distance from reference point) counting from the first station
        /// </summary>
        public const string GR_X1 = "x1";
        /// <summary>
        /// Elevation
        /// </summary>
        public const string GR_Y1 = "y1";

        public const string GR_X2 = "x2";
        public const string GR_Y2 = "y2";

        public const string GR_X3 = "x3";
        public const string GR_Y3 = "y3";

        public const string GR_X4 = "x4";
        public const string GR_Y4 = "y4";

        public const string GR_X5 = "x5";
        public const string GR_Y5 = "y5";

        #endregion Field properties

        #region Protected/Private Methods
        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            // Within each pair the elevation column is declared before the station column, so rows
            // are laid out as y1, x1, y2, x2 and so on; each column is declared with meters and
            // feet as its units.
            AddField(CARD_LABEL, "GR");
            AddField(GR_Y1, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_X1, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_Y2, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_X2, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_Y3, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_X3, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_Y4, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_X4, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_Y5, string.Empty, Unit.Meters, Unit.Feet);
            AddField(GR_X5, string.Empty, Unit.Meters, Unit.Feet);
        }

        protected override void InitializeHeader()
        {
            SectionHeader = ";--------------------------------------------------------------------------------------------\n";
        }
        #endregion Protected/Private Methods

        #region Private Field Properties
        /// <summary>
        /// One template per card type, owned by this section instance and used only to make new NC
        /// and X1 rows.
        /// </summary>
        private SwmmTransectsX1SubSection m_X1Section = new SwmmTransectsX1SubSection();
        private SwmmTransectsNCSubSection m_NCSection = new SwmmTransectsNCSubSection();

        private SwmmTransectsX1SubSection X1Section
        {
            get { return m_X1Section; }
        }

        private SwmmTransectsNCSubSection NCSection
        {
            get { return m_NCSection; }
        }
        #endregion Private Field Properties
    }
}
