/*
 * Describes a report field for one domain element type. It takes its name from the standard name
 * for its element type ID, and its label from the text manager under that name plus "_Plural". It
 * gets its element manager from the data set for the same ID.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
	public class ProjectInventoryDomainElementFieldDefinition: ProjectInventoryFieldDefinitionBase
	{
		public ProjectInventoryDomainElementFieldDefinition(IDomainDataSet domainDataSet, int elementTypeID): base(domainDataSet, elementTypeID)
		{
			
		}

		public override string Name
		{
			get { return StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeID); }
		}

		public override string Label
		{
			// A name "Item" is looked up under the key "Item_Plural".
			get { return TextManager.Current[Name + "_Plural"]; }
		}

		protected override IModelingElementManager GetModelingElementManager()
		{
			return DomainDataSet.DomainElementManager(ElementTypeID);
		}
	}
}
