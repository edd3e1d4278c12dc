/*
 * Editor model for a single catalog conduit: the constructor puts the given id into ElementIds and
 * selects position 0, so that element is the one being edited. ReportFieldDefinitions lists the
 * cross-section type, then the dimension fields for that type, then the roughness type.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Framework.Manager;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.EditorModel
{
	public class CatalogConduitPropertyEditorModel : CatalogConduitElementEditorModel
	{
		public CatalogConduitPropertyEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, int id, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel applicationmodel)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
		{
			// The id is the only entry added, so position 0 points at it.
			ElementIds.Add(id);
			Position = 0;
		}

		public override IList ReportFieldDefinitions()
		{
			// The capacity is only an initial size; at most four entries are added: the type, up
			// to two dimensions and the roughness type.
			IList fieldDefinitionList = new ArrayList(6);

			// Result returned will depend on what is set in Cross-section Type.
			IBindingFieldDefinition crossSectionTypeField = BindingFieldDefinitionNamed("CrossSectionType");
			fieldDefinitionList.Add(crossSectionTypeField);
			// A cross-section type that no case lists adds no dimension fields, so the list holds
			// only the two type fields.
			switch ((CrossSectionTypeEnum)crossSectionTypeField.Value)
			{
				case CrossSectionTypeEnum.ArchCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("ArchCxType_ArchRise"));
					fieldDefinitionList.Add(FieldDefinitionNamed("ArchCxType_ArchSpan"));
					break;
				case CrossSectionTypeEnum.BasketHandleCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("BasketHandleCxType_BasketRise"));
					break;
				case CrossSectionTypeEnum.BoxCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("BoxCxType_BoxRise"));
					fieldDefinitionList.Add(FieldDefinitionNamed("BoxCxType_BoxSpan"));
					break;
				case CrossSectionTypeEnum.CircularCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("CircularCxType_Diameter"));
					break;
				case CrossSectionTypeEnum.EggCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("EggCxType_EggRise"));
					break;
				case CrossSectionTypeEnum.EllipseCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("EllipseCxType_EllipseRise"));
					fieldDefinitionList.Add(FieldDefinitionNamed("EllipseCxType_EllipseSpan"));
					break;
				case CrossSectionTypeEnum.HorseshoeCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("HorseshoeCxType_HorseshoeRise"));
					break;
				case CrossSectionTypeEnum.SemiEllipseCxType:
					fieldDefinitionList.Add(FieldDefinitionNamed("SemiEllipseCxType_SemiEllipseRise"));
					break;
			}

			IBindingFieldDefinition roughnessTypeField = BindingFieldDefinitionNamed("CatalogConduitRoughnessType");
			// The roughness type is always appended last, after any dimension fields.
			fieldDefinitionList.Add(roughnessTypeField);

			return fieldDefinitionList;
		}
	}
}
