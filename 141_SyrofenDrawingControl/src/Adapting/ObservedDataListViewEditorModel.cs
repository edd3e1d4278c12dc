/*
 * Adapts an observed-data element manager to a list view that has one column, each element's
 * Label. Rows can be renamed, reordered and resized, while checkboxes, sorting and column edits
 * are off. New rows come through AddNew, which calls AddObservedData and so the base class's
 * AddNew. NewElementArguments builds each new element with the numeric presentation manager as its
 * only argument. Add puts an existing element into the manager, raises ItemsAdded for its position
 * and moves Position onto it. SetRowLabelAt records the renamed position so that
 * LastRenamedElement can return that element later.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;

	public class ObservedDataListViewEditorModel : ObservedDataEditorModel, IListViewEditorModel
	{

		#region Construction

		public ObservedDataListViewEditorModel( ObservedDataElementManager manager, NumericPresentationManager numericPresentationManager ) : 
			base( manager, numericPresentationManager )
		{
			// Builds the single Label column once, at construction; ColumnDefinitions hands back
			// this list and never rebuilds it.
			this.InitializeColumnDefinitions();
		}

        #endregion

        #region Public methods

		public int AddObservedData()
		{
			int pos = base.AddNew();
			return pos;
		}

        public int Add( ObservedDataElement element )
        {
            int position = this.ObservedDataElementManager.Add( element );
            if ( this.ObservedDataElementManager == this.ElementManager )
            {
                // ItemsChangedEventArgs takes a list of affected positions, so the one new
                // position is wrapped in a list.
                ArrayList list = new ArrayList(new int[] { position});
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, list));
                // Moves the current position onto the row that was just added.
                this.Position = position;
            }
            return position;
        }

        #endregion

        #region IListViewEditorModel Implementation

		public bool SupportsCheckBoxes
		{
			get
			{ 
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{ 
				return true;
			}
		}

		public bool SetRowLabelAt( int aposition, string alabel )
		{
			this.ObservedDataElementManager.ElementAt( aposition ).Label = alabel;
			// Remembers which row was renamed so LastRenamedElement can return that element after
			// the edit.
			m_LastRenamedPosition = aposition;
			return true;
		}

        public ObservedDataElement LastRenamedElement()
        {
            // Returns null if the remembered position is past the end, for example position 3 when
            // only 3 rows are left.
            if ( m_LastRenamedPosition < this.ObservedDataElementManager.Count )
            {
                return (ObservedDataElement) this.ObservedDataElementManager.ElementAt( m_LastRenamedPosition );
            }
            return null;
        }
		public int GetIndexOfImageAt( int aposition )
		{
			return 0;
		}

		public bool GetCheckedAt( int aposition )
		{
			return false;}

		public bool SetCheckedAt( int aposition, bool aboolchecked )
		{
			return false;
		}

		/// <summary>
		/// Calls the base AddNew through AddObservedData, so this override does not recurse into
		/// itself.
		/// </summary>
		public override int AddNew()
		{
			return AddObservedData();
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
				return true;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public IList ColumnDefinitions
		{
			get { return m_ColumnDefinitions; }
		}





		public string GetRowLabelAt( int aposition )
		{
			return this.ObservedDataElementManager.ElementAt( aposition ).Label;
		}

		#endregion

		#region Properties

		private ObservedDataElementManager ObservedDataElementManager 
		{
			get
			{
				return (ObservedDataElementManager) this.ElementManager;
			}
		}

		#endregion
		#region Overrides

		/// <summary>
		/// Always true, and the setter ignores the assigned value; AllowEdit and AllowRemove behave
		/// the same way.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return true;
			}
			set
			{}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
			set
			{}
		}

		public override bool AllowRemove
		{
			get
			{
				return true;
			}
			set
			{}
		}

		/// <summary>
		/// The base class uses these arguments to construct each new element, so every new element
		/// gets the numeric presentation manager.
		/// </summary>
		protected override object[] NewElementArguments()
		{
			return new object[]{this.NumericPresentationManager};
		}

		#endregion

		#region Helper methods
		protected void InitializeEvents()
		{

		}

		protected void InitializeColumnDefinitions()
		{
			this.m_ColumnDefinitions.Clear();
			this.m_ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"),20));
		}

		/// <summary>
		/// Searches the manager's supported fields by Label, not Name. It returns the first match,
		/// or null when no field matches.
		/// </summary>
		protected IField FieldNamed(string name)
		{			
			FieldCollection supportedFields = this.ObservedDataElementManager.SupportedFields();
			for (int i = 0; i < supportedFields.Count; i++)
			{
				if (supportedFields[i].Label == name)
				{
					return supportedFields[i];
	}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Starts at 0, so LastRenamedElement returns the first element if nothing has been renamed
		/// and the list is not empty.
		/// </summary>
		private int m_LastRenamedPosition = 0;
		private ArrayList m_ColumnDefinitions = new ArrayList();
	}
}
