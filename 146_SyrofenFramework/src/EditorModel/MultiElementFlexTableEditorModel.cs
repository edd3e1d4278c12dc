using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// A FlexTableEditorModel that wraps a MultiElementCollectionEditorModel.
	/// </summary>
	public class MultiElementFlexTableEditorModel : FlexTableEditorModel
	{
		public MultiElementFlexTableEditorModel(ITableEditorModel tableEditorModel, FlexTableManagerElement flexTable, ScenarioEventChannel scenarioEventChannel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, IModelingElementManager manager, string formTitle, NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project) : base(tableEditorModel, flexTable, scenarioEventChannel, flexTableDefinitionEventChannel, manager, formTitle, numericPresentationManager, undoManager, domainEventChannel, project)
		{
		}

		/// <summary>
		/// Gets the label for the row at the specified index.
		/// </summary>
		/// <param name="aindex">The model index of the row for which the label is to be retreived.</param>
		/// <returns>The label associated with the row at the specified index, <see langword="null"/> if none.</returns>
		public override string GetRowLabelAt(int aindex)
		{
			int intId					= ElementIdAt(aindex);
			// The Label field is looked up for this row's own element type, because a single
			// manager field cannot serve rows of different types.
			int intElementTypeId		= ContextProject.DomainDataSet.DomainElementTypeID(intId);
			IField ifield				= ContextProject.DomainDataSet.FieldManager.ModelingElementField("Label",ModelingElementType.DomainElement,intElementTypeId);
			object ob		= ifield.GetValue(intId);
			string labelValue			= ob == null? string.Empty: ob.ToString();


			return TextManager.Current["hfe.FlexTableEditorModelElementIDElementValue", new string[] { intId.ToString(CultureInfo.InvariantCulture), labelValue }];
		}

		/// <summary>
		/// Create a column definition
		/// </summary>
		/// <param name="fd">The field definition.</param>
		/// <param name="selectedColumn">The selected column</param>
		/// <returns>The column definition</returns>
		protected override ColumnDefinition NewColumnDefnition(IFieldDefinition fd, FlexTableColumnDefinition selectedColumn)
		{
			return new MultiElementDomainColumnDefinition(fd, selectedColumn, IsFieldSupported);
		}

		/// <summary>
		/// Determines whether the specified field column definition is supported for the specified position.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="selectedColumn">The the selected column</param>
		/// <returns><c>true</c> if the field is supported, <c>false</c> otherwise</returns>
		private bool IsFieldSupported(int position, FlexTableColumnDefinition selectedColumn)
		{
			// A field that applies to every modeling element type is supported on every row
			// without looking up the element type.
			if ((selectedColumn.Field is IModelingElementField)&&
				(((IModelingElementField)selectedColumn.Field).SupportedModelingElementType == ModelingElementType.All)
				)
			{
				return true;
			}
			int intId = ElementIdAt(position);
			int intElementTypeId = ContextProject.DomainDataSet.DomainElementTypeID(intId);

			IDomainField field = selectedColumn.Field as IDomainField;
			if (field != null)
			{
				IDomainElementType domainElementType = ContextProject.DomainDataSet.DomainDataSetType().DomainElementType(intElementTypeId);

				// handle supported fields for the X, Y
				if (selectedColumn.Field.Name == "HMIGeometryXCoordinate" ||
					selectedColumn.Field.Name == "HMIGeometryYCoordinate")
				{
					// X and Y coordinates are blank for elements drawn as line segments or
					// polygons, since these have no single point.
					DomainElementShapeType bounds = domainElementType.DomainElementShapeType();
					switch (bounds)
					{
						case DomainElementShapeType.Polyline:
						case DomainElementShapeType.Polygon:
							return false;
						default:
							return true;
					}
				}
				else if (field is IResultField)
				{
					return domainElementType.SupportsResultFieldType(field.FieldType.Id,true);
				}
				else
				{
					return domainElementType.SupportsFieldType(field.FieldType.Id,true);
				}
			}
			// A field that is not a domain field is never supported here, so its cells are left
			// blank.
			return false;
		}
	}
}
