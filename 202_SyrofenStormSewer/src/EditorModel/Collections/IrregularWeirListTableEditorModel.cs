/*
 * Edits the list of X/Y point pairs that make up an irregular weir; the composite outlet structure
 * model registers its IrregularWeirList field with this type. It defines two unitized fields,
 * IrregularWeirList_WeirX as a length and IrregularWeirList_WeirY as an elevation, shows both as
 * table columns, and plots them with X on the bottom axis and Y on the left. The collection type
 * starts as Irregular and can be replaced through SetCollectionType, which the CollectionType
 * property then reports.
 */
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	#region -- class IrregularWeirListTableEditorModel --

	/// <summary>
	/// IrregularWeirListTableEditorModel model implementation.
	/// </summary>									
	public class IrregularWeirListTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Backs CollectionType; it starts as Irregular and changes only through SetCollectionType.
		/// </summary>
		private CollectionType m_collectiontype = CollectionType.Irregular;

		#region Constructors

		/// <summary>
		/// IrregularWeirListTableEditorModel constructor
		/// </summary>
		public IrregularWeirListTableEditorModel( ICollectionFieldListManager aicflm,
			string stringName, NumericPresentationManager anpm )
			: base( aicflm, stringName, anpm )
		{
		}
		# endregion Constructors

		# region Methods

		public void SetCollectionType( CollectionType acollectiontype )
		{
			m_collectiontype = acollectiontype;
		}

		#region CollectionType

		public override CollectionType CollectionType
		{
			get { return m_collectiontype; }
		}
		# endregion collectionType

		# region InitializeFieldDefinitions

		protected override void InitializeFieldDefinitions()
		{
			// Clearing first means each call leaves exactly the two point fields, X before Y,
			// whose names the column and graph definitions below look up.
			FieldDefinitions.Clear();
			AddNewDomainFieldDefinition( "IrregularWeirList_WeirX", StormSewerCollectionElementTableEditorModelBase.FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Length )] );
			AddNewDomainFieldDefinition( "IrregularWeirList_WeirY", StormSewerCollectionElementTableEditorModelBase.FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );
		}
		# endregion InitializeFieldDefinitions

		#region InitializeColumnDefinitions
		
		protected override void InitializeColumnDefinitions()
		{
			base.ColumnDefinitions.Clear();
			// Column order follows field order, X then Y.
			base.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "IrregularWeirList_WeirX" ), 20 ) );
			base.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "IrregularWeirList_WeirY" ), 20 ) );
		}
        # endregion InitializeColumnDefinitions

        #region GraphFieldDefinitions

		/// <summary>
		/// Implementation of abstract method to support using widget graph control
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// Returns one graph definition per axis in a two-element array, with X at index 0 on
			// the bottom axis and Y at index 1 on the left. Each takes its field straight from
			// CollectionFieldListManager under the same name as its field definition and gets its
			// own NewGenericCollectionGraphModel instance; the as cast yields null if that field
			// is not an IUnitizedField.
			IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[ 2 ];
			IGraphFieldDefinition igfd = null;

			igfd = new UnitizedGraphFieldDefinition( AxisType.BottomAxis, NewGenericCollectionGraphModel(), CollectionFieldListManager.Field( "IrregularWeirList_WeirX" ) as IUnitizedField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );
			graphFieldDefinitions[0] = igfd;

			igfd = new UnitizedGraphFieldDefinition( AxisType.LeftAxis, NewGenericCollectionGraphModel(), CollectionFieldListManager.Field( "IrregularWeirList_WeirY" ) as IUnitizedField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );
			graphFieldDefinitions[1] = igfd;

			return graphFieldDefinitions;
		}
        # endregion
		# endregion methods
    }
	# endregion IrregularWeirListTableEditorModel
}
