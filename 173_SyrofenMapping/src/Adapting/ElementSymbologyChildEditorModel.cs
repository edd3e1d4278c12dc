/*
 * Abstract base for child editor models over an element symbology list; it passes every
 * constructor argument unchanged to ElementSymbologyEditorModel.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    public abstract class ElementSymbologyChildEditorModel : ElementSymbologyEditorModel
    {
        public ElementSymbologyChildEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position,
            IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
            : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
        {
        }

        #region Implementation of EditorModelBase

        /// <summary>
        /// Only calls the base, so subclasses that override this should call base to keep the
        /// inherited field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
        }
        #endregion
    }
}
