/*
 * Specializes the annotation-properties form model for link annotations by keeping its own link
 * element and its own defaults file. The base class is given a null element, and the overrides of
 * GetElement, CreateNewElement, GetStorageFilePath, GetStorageFileForAnnotationPropertyDefaults
 * and NewEditorModel route the inherited save, load and editor-model code to the link element and
 * the link file.
 */
using System.IO;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class CanvasLinkAnnotationPropertiesElementEditorFormModel : CanvasAnnotationPropertiesElementEditorFormModel
    {
        #region Static Data
        private static readonly string STORAGE_FILE_LABEL = "EngineeringProfileLinkAnnotationPropertyDefaults";
        private static readonly string STORAGE_FILE_NAME = "EngineeringProfileLinkAnnotationPropertyDefaults.xml";
        #endregion

        #region Class Data

        private readonly string STORAGE_FILE_PATH;
        private CanvasLinkAnnotationPropertiesElement m_element;

        #endregion
        
        public CanvasLinkAnnotationPropertiesElementEditorFormModel(IApplicationModel aapplicationModel, CanvasLinkAnnotationPropertiesElement element)
            : base(aapplicationModel, null)
        {
            m_element = element;

            STORAGE_FILE_PATH = Path.Combine(this.ApplicationDescription.LocalUserSettingsDirectory, STORAGE_FILE_NAME);
        }

        #region Properties
        /// <summary>
        /// Hides rather than overrides the base property, so a caller holding a base-typed
        /// reference, or base code reading Element directly, gets the base value.
        /// </summary>
        public new CanvasAnnotationPropertiesElement Element
        {
            get { return m_element; }
        }

        public override string HelpId
        {
            get { return "50015"; }
        }

        #endregion Properties

        #region Virtual Methods
        protected override CanvasAnnotationPropertiesElementEditorModel NewEditorModel()
        {
            return new CanvasLinkAnnotationPropertiesElementEditorModel(CurrentNumericPresentationManager, Element);
        }

        protected override IStorageFile GetStorageFileForAnnotationPropertyDefaults()
        {
            return new XmlStorageFileBase(STORAGE_FILE_LABEL, GetStorageFilePath());
        }

        protected override CanvasAnnotationPropertiesElement GetElement()
        {
            return Element;
        }

        protected override CanvasAnnotationPropertiesElement CreateNewElement()
        {
            // Creating the link type here makes ReadDefaultsIfAvailable fill and return a link
            // element.
            return new CanvasLinkAnnotationPropertiesElement();
        }

        protected override string GetStorageFilePath()
        {
            return STORAGE_FILE_PATH;
        }
        #endregion
    }
}
