/*
 * Presents a rainfall intensity curve as a two-column table of time and intensity points, with a
 * matching graph, where rows can be added, edited and removed. The field definitions wrap the
 * "IDFCurve_IDFTime" and "IDFCurve_IDFIntensity" fields of the collection field list manager. The
 * columns and graph series refer to those same two names. ApplySort rewrites the collection from
 * values it first copies out, and GetFieldToSort names the time field as the one to order by.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;



namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
	public class RationalMethodLibraryIntensityCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		#region Constructors (1) 

		/// <summary>
		/// Adds no state of its own; the field list manager, name and presentation manager go
		/// straight to the base model.
		/// </summary>
		public RationalMethodLibraryIntensityCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm ) : base( aicflm, stringName, anpm )
		{

		}

		#endregion Constructors 

		#region Properties (4) 

		//****************************************************************************
		//	AllowNew()
		//****************************************************************************
		public override bool AllowNew
		{
			get
			{
				// Adding rows is allowed here, while the storm event tables in this namespace
				// return false for AllowNew and AllowRemove.
				return true;
			}
		}


		//****************************************************************************
		//	AllowEdit()
		//****************************************************************************
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}


		//****************************************************************************
		//	AllowRemove()
		//****************************************************************************
		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}


		//****************************************************************************
		//	SupportsSorting()
		//****************************************************************************
		public override bool SupportsSorting
		{
			get
			{
				// Reports no sorting support; SortPoints further down is a separate override and
				// returns true.
				return false;
			}
		}

		#endregion Properties 

		#region Methods (4) 

		// Protected Methods (4) 

		//****************************************************************************
		//	InitializeFieldDefinitions()
		//****************************************************************************
		protected override void InitializeFieldDefinitions()
		{
			IEditField efield = null;

			//time column
			efield = (IEditField)CollectionFieldListManager.Field("IDFCurve_IDFTime");
			// Each column wraps the manager's edit field in a unitized definition with the field's
			// name, default value and a formatter looked up by name; time uses the xShortDefault
			// formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, efield, efield.Name, efield.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xShortDefault)]));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );

			//rainfall intensity column
			efield = (IEditField)CollectionFieldListManager.Field("IDFCurve_IDFIntensity");
			// Intensity uses the xDiameterDefault formatter; the cast on the next line reaches the
			// definition just added as the last entry of FieldDefinitions, so the add must come
			// right before it.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, efield, efield.Name, efield.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xDiameterDefault)]));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );
		}


		//****************************************************************************
		//	InitializeColumnDefinitions()
		//****************************************************************************
		protected override void InitializeColumnDefinitions()
		{
			//time column
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IDFCurve_IDFTime"), 15));
			//rainfall intensity column
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IDFCurve_IDFIntensity"), 15));
		}


		//****************************************************************************
		//	GraphFieldDefinitions()
		//****************************************************************************
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// Exactly two graph series: index 0 is time on the left axis, index 1 is intensity on
			// the bottom axis, each with its own graph model and the same formatter as its table
			// column.
			IGraphFieldDefinition[] agraphfielddefinitions = new IGraphFieldDefinition[2];

			IUnitizedField ef = null;
			// The graph needs the fields as IUnitizedField, so a field of another type makes the
			// cast throw.
			ef = (IUnitizedField)CollectionFieldListManager.Field("IDFCurve_IDFTime");
			agraphfielddefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), ef, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xShortDefault)]);
			ef = (IUnitizedField)CollectionFieldListManager.Field("IDFCurve_IDFIntensity");
			agraphfielddefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), ef, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xDiameterDefault)]);

			return agraphfielddefinitions;
		}


		//****************************************************************************
		//	ApplySort()
		//
		//	Sorts the points
		//****************************************************************************
		protected override ICollectionFieldListManager ApplySort( ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection )
		{
			// Values are copied out first because clearing the manager removes the rows they are
			// read from.
			double[] adoubleTime = new double[ ahmidcollection.Count ];
			double[] adoubleIntensity = new double[ ahmidcollection.Count ];

			IEditField efieldTime = (IEditField)acollectionmanager.Field("IDFCurve_IDFTime");
			IEditField efieldIntensity = (IEditField)acollectionmanager.Field("IDFCurve_IDFIntensity");

			for ( int i=0; i < ahmidcollection.Count; i++ )
			{
				// Each value is read by the id at position i and unboxed to double, so a null
				// value throws NullReferenceException and a non-double throws
				// InvalidCastException.
				adoubleTime[i] = (double)efieldTime.GetValue( ahmidcollection[i] );
				adoubleIntensity[i] = (double)efieldIntensity.GetValue( ahmidcollection[i] );
			}

			// After this point only the two arrays hold the point data.
			acollectionmanager.Clear();

			// Rows are re-added one per id and filled by index, so row i gets the values of the
			// i-th id; ids with times 10 and 5 give rows 0 and 1 holding 10 and 5.
			for ( int i=0; i < ahmidcollection.Count; i++ )
			{
				// Add appends the row before SetValue writes position i, so that index exists when
				// it is written.
				acollectionmanager.Add();
				efieldTime.SetValue( i, adoubleTime[i] );
				efieldIntensity.SetValue( i, adoubleIntensity[i] );
			}

			// The same manager instance is returned, rewritten in place.
			return acollectionmanager;
		}


		//****************************************************************************
		//	GetFieldToSort()
		//
		//	Returns the IField being sorted
		//****************************************************************************
		protected override IField GetFieldToSort( ICollectionFieldListManager acollectionmanager)
		{
			// Points are ordered by time; the field comes from this model's own manager, and the
			// argument is not read.
			return CollectionFieldListManager.Field("IDFCurve_IDFTime");
		}

		#endregion Methods 

		protected override bool SortPoints
		{
			// Asks for points to be sorted, separately from SupportsSorting above.
			get { return true; }
		}
	}
}
