/*
 * Handles a node picked in the engineering library selection dialog. A material reference node
 * gets its properties loaded into the property editor. SetFieldValue then chooses a library field
 * from the worksheet's friction method and reads that field's value for the chosen material from
 * the node's own library.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms
{
	public partial class EngineeringLibrarySelectionForm
	{
		/// <summary>
		/// Shows the selected material's properties (read only); other nodes show none.
		/// </summary>
		private void DisplayProperties(EngineeringLibraryExplorerTreeNodeModel aselectedNode, bool aisReadOnly)
		{
			// Any other node type leaves the property editor as it was.
			if (aselectedNode is EngineeringReferenceNodeModel)
				LoadPropertyEditorModel(MaterialReferencePropertyEditorModel(((EngineeringReferenceNodeModel)aselectedNode).EngineeringReference, aselectedNode));
		}

		private IEngineeringLibrary GetEngineeringLibrary(EngineeringLibraryExplorerTreeNodeModel aselectedNode)
		{
			return aselectedNode.Library;
		}

		/// <summary>
		/// Puts the chosen material's roughness for the worksheet's friction method into the field
		/// the dialog was opened for.
		/// </summary>
		private void SetFieldValue(EngineeringLibraryExplorerTreeNodeModel aselectedNode)
		{
			// The node must be a material reference node, or this cast throws.
			IEngineeringReference reference = ((EngineeringReferenceNodeModel)aselectedNode).EngineeringReference;
			string fieldName;
			switch (m_SelectedFrictionMethod)
			{
				case SelectedFrictionMethod.HazenWilliams:
					fieldName = StandardEngineeringLibraryFieldName.HmiMaterialLibraryHazenWilliamsCCoefficient;
					break;
				case SelectedFrictionMethod.Kutters:
					fieldName = StandardEngineeringLibraryFieldName.HmiMaterialLibraryKuttersNCoefficient;
					break;
				case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
				case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
					fieldName = StandardEngineeringLibraryFieldName.HmiMaterialLibraryRoughnessHeight;
					break;
				// Any friction method not listed above, Manning's included, falls through to the
				// Manning coefficient.
				default:
					fieldName = StandardEngineeringLibraryFieldName.HmiMaterialLibraryManningsCoefficient;
					break;
			}
			// The value is looked up by the reference's id.
			m_BindingFieldDefinitionBase.Value = GetEngineeringLibrary(aselectedNode).ModelingElementField(fieldName).GetValue(reference.Id);
		}
	}
}
