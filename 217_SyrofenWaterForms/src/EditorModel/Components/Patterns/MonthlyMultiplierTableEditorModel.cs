/*
 * Presents a monthly multiplier pattern as a two-column table of twelve month rows. The
 * constructor fills the month-name list with localized text, then builds the column definitions,
 * which look up field definitions by name, so the field definitions must already exist by then.
 * InitializeFieldDefinitions supplies those field definitions: a label field carrying the month
 * names and a value field bound to the element manager's first supported field.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Water.Forms.Support.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	/// <summary>
	/// Editor model for monthly patterns.
	/// </summary>
	public class MonthlyMultiplierTableEditorModel 
        : DisconnectedObjectEditorModelBase, ITableEditorModel
	{
        #region Fields

        /// <summary>
        /// Created by a field initializer, so the list exists before any base constructor code
        /// runs.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList(1);
        private IList m_listMonthNames = new ArrayList(12);

        #endregion

		#region Constructors

        public MonthlyMultiplierTableEditorModel(
            IObjectListManager amanager, NumericPresentationManager anpm)
            : base("MonthlyMultiplierTableEditorModel", amanager, anpm)
        {
            InitializeDayNames();
            InitializeColumnDefinitions();
        }

		#endregion

		#region ITableEditorModel Members

        /// <summary>
        /// Rows get no header text here; the month names reach the grid through the label field
        /// definition.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return String.Empty;
        }

        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsSorting { get { return false; } }
        
        public IList ColumnDefinitions
        {
            get
            {
                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing { get { return true; } }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsRowHeightResizing { get { return false; } }

		#endregion

        #region Properties
     
        /// <summary>
        /// The cast throws InvalidCastException if the base holds any other kind of element
        /// manager.
        /// </summary>
        public MonthlyMultiplierElementManager MonthlyMultiplierElementManager
        {
            get { return (MonthlyMultiplierElementManager)ElementManager; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The Count check fills the month names when this runs while the list is still empty, so
        /// the label field never gets an empty array.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (MonthNames.Count == 0) InitializeDayNames();

            // ToArray keeps list order, so the label array runs January through December as added.
            FieldDefinitions.Add(new PatternMulitplierFieldDefinition(
                this, (string[])((ArrayList)MonthNames).ToArray(typeof(string))));

            // Binds to index 0 of SupportedFields, so the manager must report at least one field
            // or this throws.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[0], 
                "Multiplier"));
        }

        /// <summary>
        /// Each name is fetched through TextManager, so the labels follow the current localization.
        /// </summary>
        private void InitializeDayNames ()
        {
            MonthNames.Add(TextManager.Current["January"]);
            MonthNames.Add(TextManager.Current["February"]);
            MonthNames.Add(TextManager.Current["March"]);
            MonthNames.Add(TextManager.Current["April"]);
            MonthNames.Add(TextManager.Current["May"]);
            MonthNames.Add(TextManager.Current["June"]);
            MonthNames.Add(TextManager.Current["July"]);
            MonthNames.Add(TextManager.Current["August"]);
            MonthNames.Add(TextManager.Current["September"]);
            MonthNames.Add(TextManager.Current["October"]);
            MonthNames.Add(TextManager.Current["November"]);
            MonthNames.Add(TextManager.Current["December"]);
        }

        /// <summary>
        /// Widths are 15 for the label column and 20 for the multiplier column, and both columns
        /// depend on field definitions of these names.
        /// </summary>
        private void InitializeColumnDefinitions ()
        {
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("MultiplierLabel"), 15));

            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("Multiplier"), 20));
        }

        private IList MonthNames { get { return m_listMonthNames; } }

        #endregion
	}
}
