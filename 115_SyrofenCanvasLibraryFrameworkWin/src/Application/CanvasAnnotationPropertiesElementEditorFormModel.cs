/*
 * Edits an annotation-properties element through an editor model built on first use, and saves or
 * loads that element as per-user defaults in an XML file in the local user settings directory.
 * UpdateDefaults registers the element from GetElement with a StorageManagerBase over the file
 * from GetStorageFileForAnnotationPropertyDefaults, writes, closes, and then can raise
 * ApplyDefaultsToAllExistingAnnotation. ReadDefaultsIfAvailable checks that the file exists,
 * registers a fresh element from CreateNewElement, reads into it and returns it. The storage file,
 * path, element and new-element hooks are virtual, so a subclass can send both save and load to
 * another file and element type.
 */
using System.IO;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class CanvasAnnotationPropertiesElementEditorFormModel : SyrofenFormModel
    {
        #region Static Data
        private static readonly string STORAGE_FILE_LABEL = "EngineeringProfileNodeAnnotationPropertyDefaults";
        private static readonly string STORAGE_FILE_NAME = "EngineeringProfileNodeAnnotationPropertyDefaults.xml";
        #endregion

        #region Class Data

        /// <summary>
        /// Set once in the constructor rather than statically because it depends on the
        /// application's local user settings directory.
        /// </summary>
        private readonly string STORAGE_FILE_PATH;
        private CanvasAnnotationPropertiesElement m_element;
        private CanvasAnnotationPropertiesElementEditorModel m_editorModel;

        #endregion

        #region Events
        
        /// <summary>
        /// Raised by UpdateDefaults only when its caller asks for the saved defaults to be pushed
        /// to existing annotations.
        /// </summary>
        public event GenericOneParameterEventHandler<CanvasAnnotationPropertiesElement> ApplyDefaultsToAllExistingAnnotation;
        #endregion

        public CanvasAnnotationPropertiesElementEditorFormModel(IApplicationModel aapplicationModel, CanvasAnnotationPropertiesElement element)
            : base("CanvasAnnotationPropertiesElementEditorFormModel", aapplicationModel)
        {
            m_element = element;

            STORAGE_FILE_PATH = Path.Combine(this.ApplicationDescription.LocalUserSettingsDirectory, STORAGE_FILE_NAME);
        }
        
        public override void Dispose()
        {
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            base.Dispose();
        }
        
        /// <summary>
        /// Writes the element from GetElement, then raises the event only if asked, so handlers run
        /// after the defaults file has been written and the storage manager closed.
        /// </summary>
        public void UpdateDefaults(bool applyToAllExistingAnnotation)
        {
            IStorageFile file = GetStorageFileForAnnotationPropertyDefaults();
            StorageManagerBase storageManager = new StorageManagerBase(file);
            storageManager.Register(GetElement());
            storageManager.Write(StorageWriteContext);
            storageManager.Close();

            if (applyToAllExistingAnnotation)
            {
                OnApplyDefaultsToAllExistingAnnotation(this.Element);
            }
        }
        
        /// <summary>
        /// Returns null when no defaults file exists yet, such as on first use, so callers must
        /// handle that case. The element is registered before Read so the storage manager fills
        /// that instance.
        /// </summary>
        public CanvasAnnotationPropertiesElement ReadDefaultsIfAvailable()
        {
            if (File.Exists(GetStorageFilePath()))
            {
                IStorageFile file = GetStorageFileForAnnotationPropertyDefaults();
                StorageManagerBase storageManager = new StorageManagerBase(file);
                CanvasAnnotationPropertiesElement element = CreateNewElement();
                storageManager.Register(element);
                storageManager.Read();
                storageManager.Close();

                return element;
            }
            return null;
        }
        
        #region Properties
        
        public CanvasAnnotationPropertiesElement Element
        {
            get { return m_element; }
        }
        
        /// <summary>
        /// Built on first access through the virtual NewEditorModel and kept until Dispose, which
        /// disposes it and clears the field.
        /// </summary>
        public CanvasAnnotationPropertiesElementEditorModel EditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    m_editorModel = NewEditorModel();
                }
                return m_editorModel;
            }
        }
        
        public override string HelpId
        {
            get { return "50016"; }
        }
        
        #endregion Properties

        #region Virtual Methods
        
        protected virtual CanvasAnnotationPropertiesElementEditorModel NewEditorModel()
        {
            return new CanvasAnnotationPropertiesElementEditorModel(CurrentNumericPresentationManager, Element);
        }
        
        protected virtual IStorageFile GetStorageFileForAnnotationPropertyDefaults()
        {
            return new XmlStorageFileBase(STORAGE_FILE_LABEL, GetStorageFilePath());
        }
        
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnApplyDefaultsToAllExistingAnnotation(CanvasAnnotationPropertiesElement defaults)
        {
            if (ApplyDefaultsToAllExistingAnnotation != null)
            {
                ApplyDefaultsToAllExistingAnnotation(defaults);
            }
        }

        protected virtual CanvasAnnotationPropertiesElement GetElement()
        {
            return Element;
        }

        protected virtual CanvasAnnotationPropertiesElement CreateNewElement()
        {
            return new CanvasAnnotationPropertiesElement();
        }

        protected virtual string GetStorageFilePath()
        {
            return STORAGE_FILE_PATH;
        }

        #endregion
    }
}
