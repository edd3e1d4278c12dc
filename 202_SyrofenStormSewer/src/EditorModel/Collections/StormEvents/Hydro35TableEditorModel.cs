using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
 

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    #region Hydro35TableEditorModel

    /// <summary>
    /// Class to display storm events for a Hytro-35 Data Type.
    /// </summary>
    public class Hydro35TableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        private IList               m_listColumnDefinitions;
        private bool                m_boolRefreshing;


        /// <summary>
        /// InitializeColumnDefinitions indexes FieldDefinitions[0] and [1], so the two depth field
        /// definitions must already exist when this constructor body runs.
        /// </summary>
        public Hydro35TableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm)
            : base("Hydro35TableEditorModel", amanager, anpm)
        {
            InitializeColumnDefinitions();
        }


        #region Methods

        /// <summary>
        /// Gets the row labels for Hytro35.  These labels are translated text
        /// </summary>
        /// <param name="aindex"></param>
        /// <returns></returns>
        public string GetRowLabelAt(int aindex)
        {
            // Rows 0, 1 and 2 map to the 5-, 15- and 60-minute labels; any other index gets an
            // empty label rather than an exception.
            switch (aindex)
            {
                case 0:
                    return TextManager.Current["Hydro35_5Min", new string[0]];
                case 1:
                    return TextManager.Current["Hydro35_15Min", new string[0]];
                case 2:
                    return TextManager.Current["Hydro35_60Min", new string[0]];
            }

            return String.Empty;
        }

        #endregion


        #region ITableEditorModel Members

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to instantiate a new row or column within this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see>.
        /// </summary>
        public override bool AllowNew
        {
            // Rows and columns are fixed for this table, so the setter is ignored and AllowNew
            // stays false.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to remove a row or column from this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see>.
        /// </summary>
        public override bool AllowRemove
        {
            // The setter is ignored, so rows and columns can never be removed from this table.
            get{ return false; }
            set{}
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see> supports repositioning rows when sorting.
        /// </summary>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see> supports dragging fields to arrange them in a new order.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the owner supports sorting using its column definitions.
        /// </summary>
        public bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an IList that contains an <see cref="Syrofen.Framework.Adapting.IColumnDefinition">IColumnDefinition</see> for each column.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                // The list is created on first access because the constructor fills it through
                // this getter.
                if (m_listColumnDefinitions == null)
                    m_listColumnDefinitions = new ArrayList(2);

                return m_listColumnDefinitions;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see> supports resizing columns by dragging the mouse.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get{ return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see> supports editing the label strings of its columns.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get{ return false; }
        }

        /// <summary>
        /// Gets the a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.Hydro35TableEditorModel">Hydro35TableEditorModel</see> supports resizing rows by dragging the mouse.
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get{ return false; }
        }

        /// <summary>
        /// Gets the width of the row header vector in number of characters.
        /// </summary>
        public int RowHeaderColumnWidthInCharacters
        {
            // This matches the 15-character width used for each data column.
            get{ return 15; }
        }

        #endregion


        #region EditorModelBase Member Overrides

        /// <summary>
        /// Builds the field definitions for the bound element.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Only the first two supported fields are used, so the element manager must expose at
            // least two; both are shown as incremental depth.
            FieldCollection fieldcollection = ElementManager.SupportedFields();

            FieldDefinitions.Add(
                new UnitizedFieldDefinition(
                        this,
                        fieldcollection[0],
                        fieldcollection[0].Name,
                        NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IncrementalDepth)]
                        ));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(Hydro35TableEditorModel_ValueSet);
            FieldDefinitions.Add(
                new UnitizedFieldDefinition(
                        this,
                        fieldcollection[1],
                        fieldcollection[1].Name,
                        NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IncrementalDepth)]
                        ));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(Hydro35TableEditorModel_ValueSet);
        }

        /// <summary>
        /// Builds the column definitions for the two Hydro-35 field definitions.
        /// </summary>
        protected void InitializeColumnDefinitions()
        {
            // Column order follows field order: column 0 is field 0 and column 1 is field 1.
            ColumnDefinitions.Add(
                new ColumnDefinition(
                (IFieldDefinition)FieldDefinitions[0],
                15
                ));

            ColumnDefinitions.Add(
                new ColumnDefinition(
                (IFieldDefinition)FieldDefinitions[1],
                15
                ));
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether or not the currently selected data is being refreshed.
        /// </summary>
        private bool Refreshing
        {
            get { return m_boolRefreshing; }
            set { m_boolRefreshing = value; }
        }
        #endregion


        #region Event Handlers
        private void Hydro35TableEditorModel_ValueSet(object sender, EventArgs e)
        {
            // Commit can raise ValueSet again; the Refreshing flag stops that from re-entering
            // Commit. The flag is cleared even if Commit throws.
            if (this.Refreshing == false)
            {
                Refreshing = true;
                try
                {
                    this.Commit();
                }
                finally
                {
                    Refreshing = false;
                }
            }
        }
        #endregion
    }

    #endregion
}
