/*
 * Presents the rows of an IDF curve equation collection as an editable table with four columns,
 * each 15 wide. The first is a return period column; the other three are unitized columns shown
 * with the IDF duration formatter. New rows are added by return period through AddReturnEvent,
 * which asks the collection manager whether to append or insert. Every value set on the three
 * unitized columns commits the table at once, guarded against re-entry by the Refreshing flag.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using System;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public class IDFCurveEquationTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
	{
		public IDFCurveEquationTableModel(
			IObjectListManager amanager,
			NumericPresentationManager anpm)
			: base("IDFCurveEquationTableModel", amanager, anpm)
		{
			// Builds one ColumnDefinition at width 15 for each field definition that exists when
			// the constructor body runs.
			InitializeColumnDefinitions();
		}

		/// <summary>
		/// Rows carry no labels; every index returns an empty string.
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			return string.Empty;
		}

		/// <summary>
		/// Stores the return period in Args, which NewElementArguments returns, then asks the
		/// manager where it belongs. Example: a Pair of (false, …) appends with AddNew, while
		/// (true, 2) sets Position to 2 and inserts there with InsertNewCore. Returns the result of
		/// whichever call ran.
		/// </summary>
		public int AddReturnEvent(double returnEvent)
		{
			Args = new object[] { returnEvent };

			Pair argsPair = IDFCurveEquationManager.NeweturnEventInsert(returnEvent);
			if (!((bool)argsPair.First))
			{
				return AddNew();
			}
			else
			{
				Position = (int)argsPair.Second;
				return InsertNewCore();
			}
		}

		public IIDFCurveCollectionFieldListManager IDFCurveEquationManager
		{
			get
			{
				// The cast throws if the manager given to the constructor does not implement
				// IIDFCurveCollectionFieldListManager.
				return (IIDFCurveCollectionFieldListManager)ElementManager;
			}
		}

		/// <summary>
		/// The empty setters discard assigned values, so these flags stay fixed: AllowNew false,
		/// and editing and removal allowed.
		/// </summary>
		public override bool AllowNew
		{
			set
			{
			}
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			set
			{
			}
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			set
			{
			}
			get
			{
				return true;
			}
		}

		public bool SupportsRowReordering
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

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		public IList ColumnDefinitions
		{
			get
			{
				if (m_listColumnDefinitions == null)
				{
					m_listColumnDefinitions = new ArrayList();
				}

				return m_listColumnDefinitions;
			}
		}


		public bool SupportsColumnWidthResizing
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

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Takes the first four supported fields by position, so the manager must supply at least
		/// four. Index 0 becomes the return period column; indexes 1 to 3 share the duration
		/// formatter and the ValueSet handler.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{

			IField field = null;

			FieldCollection fc = ElementManager.SupportedFields();
			field = fc[0];
			FieldDefinitions.Add(new ReturnPeriodFieldDefinition((IAttributeDefinition)field));

            field = fc[1];
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFDurationData)]));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(IDFCurveEquationTableModel_ValueSet);

            field = fc[2];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFDurationData)]));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(IDFCurveEquationTableModel_ValueSet);

            field = fc[3];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFDurationData)]));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(IDFCurveEquationTableModel_ValueSet);

		}

		/// <summary>
		/// Returns whatever AddReturnEvent last stored, which is null before its first call.
		/// </summary>
		protected override object[] NewElementArguments()
		{
			return Args;
		}

		private void InitializeColumnDefinitions()
		{
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				IFieldDefinition pfd = (IFieldDefinition)FieldDefinitions[i];
				ColumnDefinitions.Add(new ColumnDefinition(pfd, 15));
			}
		}

		private object[] Args
		{
			get
			{
				return m_objectArgs;
			}
			set
			{
				m_objectArgs = value;
			}
		}

		private bool Refreshing
		{
			get
			{
				return m_boolRefreshing;
			}
			set
			{
				m_boolRefreshing = value;
			}
		}

		protected override void OnItemsChanged(ItemsChangedEventArgs e)
		{
			base.OnItemsChanged(e);
		}

		/// <summary>
		/// Setting Refreshing before Commit makes any ValueSet raised during the commit skip its
		/// own commit instead of recursing.
		/// </summary>
		private void IDFCurveEquationTableModel_ValueSet(object sender, EventArgs e)
		{
			if (!Refreshing)
			{
				Refreshing = true;
				Commit();
				Refreshing = false;
			}
		}
		#region Member Variables
		private IList m_listColumnDefinitions;
		private object[] m_objectArgs;
		private bool m_boolRefreshing;
		#endregion
	}
}
