/*
 * Defines an inventory field for one support element type, given by an integer ID; the name comes
 * from a standard type-name lookup, the label from localized text keyed on that name, and the
 * element manager from the data set.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public class ProjectInventorySupportElementFieldDefinition
    : ProjectInventoryFieldDefinitionBase
    {
        #region Public members
        public ProjectInventorySupportElementFieldDefinition( IDomainDataSet domainDataSet, int elementTypeID)
            : base(domainDataSet, elementTypeID)
        { }

        public override string Name
        {
            get { return StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID); }
        }

        public override string Label
        {
            // The text key is the standard name plus "_Plural".
            get { return TextManager.Current[Name + "_Plural"]; }
        }
        #endregion

        #region Overrides
        protected override IModelingElementManager GetModelingElementManager()
        {
            // The manager is picked by ElementTypeID from the data set given to the constructor.
            return DomainDataSet.SupportElementManager(ElementTypeID);
        }

        #endregion
    }
}
