/*
 * Presents a fixed grid of three rows by six columns. The rows are labelled short, medium and long
 * term from localized text, and each column is bound to one of the first six fields the element
 * manager supports, with its own numeric formatter. Editing any cell in the first column commits
 * at once and raises an ItemsReset. The IsCommitting flag stops Commit and that value-set handler
 * from triggering each other. All cells are editable, and the only layout change the grid allows
 * is resizing column width.
 */
#region using directives

using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographDefaultTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel, IFlexGridTableEditorModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public SWMMRTKUnitHydrographDefaultTableEditorModel(IObjectListManager amanager,
            NumericPresentationManager anpm)
            : base("SWMMRTKUnitHydrographDefaultTableEditorModel", amanager, anpm)
        {
            // Fills Hashtable keys 0, 1 and 2, which are the only row indices GetRowLabelAt can
            // resolve.
            InitializeRowLabels();
            // Indexes FieldDefinitions 0 through 5, so all six definitions must already exist when
            // the constructor body runs; fewer would throw an out-of-range error here.
            InitializeColumnDefinitions();
        }

        #endregion

        #region Base class

        /// <summary>
        /// The flag is raised around base.Commit so that ValueSet events fired while values are
        /// written back do not start a nested commit from the handler.
        /// </summary>
        public override int Commit()
        {
            IsCommitting = true;
            int returnValue = base.Commit();
            IsCommitting = false;

            return returnValue;
        }

        /// <summary>
        /// Rows and columns are fixed at construction, so there is nothing to rebuild.
        /// </summary>
        public void Refresh()
        { }

        /// <summary>
        /// A Hashtable returns null for a missing key, so any index other than 0, 1 or 2 yields a
        /// null label rather than throwing.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return (string)RowLabels[aindex];
        }

        #endregion

        #region ITableEditorModel implementation

    	public bool SupportsRowReordering
    	{
    		get { return false; }
    	}

    	public bool SupportsColumnReordering
    	{
    		get { return false; }
    	}

    	public bool SupportsSorting
    	{
    		get { return false; }
    	}

		public IList ColumnDefinitions
		{
			get { return m_listColumnDefinitions; }
		}

		#endregion

		#region IFlexGridTableEditorModel implementation

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}

		/// <summary>
		/// Twenty characters fit the longest of the three localized row labels at typical lengths.
		/// </summary>
		public int RowHeaderColumnWidthInCharacters
		{
			get { return 20; }
		}

		#endregion

		#region Field definitions

		protected override void InitializeFieldDefinitions()     
		{
			// Definitions are added in column order, and the last one added is reached through
			// Count - 1 to attach behaviour. Only this first column gets the ValueSet handler, so
			// edits in the other five wait for an explicit Commit.
			FieldDefinitions.Add(new UnitizedFieldDefinition(this,
				ElementManager.SupportedFields()[0],
				ElementManager.SupportedFields()[0].Name,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]));

			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetReadOnly);
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
				new EventHandler(SWMMRTKUnitHydrographDefaultTableEditorModel_ValueSet);


			FieldDefinitions.Add(new UnitizedFieldDefinition(this,
				ElementManager.SupportedFields()[1],
				ElementManager.SupportedFields()[1].Name,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ExtraExtendedDecimal)]));

			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetReadOnly);


			FieldDefinitions.Add(new UnitizedFieldDefinition(this, 
				ElementManager.SupportedFields()[2], 
				ElementManager.SupportedFields()[2].Name, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]));
			
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetReadOnly);


			FieldDefinitions.Add(new UnitizedFieldDefinition(this,
				ElementManager.SupportedFields()[3],
				ElementManager.SupportedFields()[3].Name, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ExtendedDecimal)]));

			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetReadOnly);


			FieldDefinitions.Add(new UnitizedFieldDefinition(this,
				ElementManager.SupportedFields()[4],
				ElementManager.SupportedFields()[4].Name, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mass)]));

			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetReadOnly);


			FieldDefinitions.Add(new UnitizedFieldDefinition(this,
				ElementManager.SupportedFields()[5],
				ElementManager.SupportedFields()[5].Name, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ExtendedDecimal)]));
			
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetReadOnly);
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Runs when the first column's value is set; the guard ignores events raised while a
		/// commit is already in progress.
		/// </summary>
		private void SWMMRTKUnitHydrographDefaultTableEditorModel_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				try
				{
					IsCommitting = true;

					// Commit clears the flag itself when it returns, so the flag is already false
					// while OnItemsChanged runs; the finally block still resets it if either call
					// throws.
					Commit();

					// ItemsReset with an empty list tells listeners to reload every row, not just
					// the edited one.
					ItemsChangedEventArgs pea = new ItemsChangedEventArgs(
						ItemChangeType.ItemsReset, new ArrayList());
					OnItemsChanged(pea);
	     		}
				finally 
				{ 
					IsCommitting = false; 
				}
			}
		}

		#endregion

		#region Private methods

		private void InitializeRowLabels()
		{
			RowLabels[0] = TextManager.Current["ShortTermRowLabel"];
			RowLabels[1] = TextManager.Current["MediumTermRowLabel"];
			RowLabels[2] = TextManager.Current["LongTermRowLabel"];
		}

		private void InitializeColumnDefinitions()
		{
			// The backing field is created before the ColumnDefinitions getter is used below;
			// otherwise the getter would return null. Each column is 12 characters wide.
			m_listColumnDefinitions = new ArrayList(6);
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 12));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 12));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[2], 12));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[3], 12));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[4], 12));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[5], 12));
		}

		/// <summary>
		/// Shared by all six field definitions; the arguments are ignored.
		/// </summary>
		private bool GetReadOnly(IFieldDefinition afd, int aintIndex)
		{
			// Never read-only.
			return false;
		}

		#endregion

		#region Properties

		private IDictionary RowLabels
		{
			get { return m_dictionaryRowLabels; }
		}

		private bool IsCommitting
		{
			get { return m_boolIsCommitting; }
			set { m_boolIsCommitting = value; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Keyed by row index 0 to 2, with the localized label as the value.
		/// </summary>
		private IDictionary m_dictionaryRowLabels = new Hashtable(3);

		private IList m_listColumnDefinitions;

        private bool m_boolIsCommitting = false;

		#endregion
    }
}
