using System;
using System.Linq;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Application
{
    /// <summary>
    /// User form model for Input Form
    /// </summary>
    public class BackgroundLayerInputImageFormModel : SyrofenFormModel
    {
        #region Constructors
        /// <remarks>
        /// Due to the need to re-use this form in the selection of a data source file for a source file resoluton swap, this model is required to be
        /// passed into the constructor.
        /// </remarks>
        public BackgroundLayerInputImageFormModel(string astringName, IApplicationModel amodel, BackgroundLayerDefinitionEditorModelBase abackgroundLayerDefinitionEditorModel,BackgroundLayerImageTableEditorModel abackgroundLayerImageTableEditorModel,IBackgroundLayerFileDefinitionData alayerDefinitionData)
            : base(astringName,amodel)
        {
            // The definition editor model must be assigned before InitializeEvents runs, because
            // the subscription looks up its field definition.
            m_backgroundLayerDefinitionEditorModel = abackgroundLayerDefinitionEditorModel;
            m_backgroundLayerImageTableEditorModel = abackgroundLayerImageTableEditorModel;
            m_layerDefinitionData = alayerDefinitionData;
            InitializeEvents();
        }

        #endregion

        #region Member Variables
        BackgroundLayerDefinitionEditorModelBase m_backgroundLayerDefinitionEditorModel;
        BackgroundLayerImageTableEditorModel m_backgroundLayerImageTableEditorModel;
        IBackgroundLayerFileDefinitionData m_layerDefinitionData = null;
        #endregion

        #region Dispose

        /// <summary>
        /// Runs base disposal first and then unsubscribes, so DisposeEvents still needs the
        /// definition editor model to be reachable after base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.DisposeEvents();
        }

        #endregion
        
        #region Properties
        /// <summary>
        /// Gets the BackgroundLayerDefinitionEditorModelBase, providing access to the formatting
        /// </summary>
        public BackgroundLayerDefinitionEditorModelBase BackgroundLayerDefinitionEditorModel
        {
            get
            {
                return m_backgroundLayerDefinitionEditorModel;
            }
        }

        /// <summary>
        /// Gets the BackgroundLayerImageTableEditorModel, providing access to image, width, height
        /// </summary>
        public BackgroundLayerImageTableEditorModel BackgroundLayerImageTableEditorModel
        {
            get
            {
                return m_backgroundLayerImageTableEditorModel;
            }
        }

        /// <summary>
        /// Gets the BackgroundLayerFileDefinitionData
        /// </summary>
        public IBackgroundLayerFileDefinitionData BackgroundLayerDefinition
        {
            get
            {
                return m_layerDefinitionData;
            }
        }

        #endregion
 
        #region Events
        #region Initialize Events
        /// <summary>
        /// Subscibe to any events
        /// </summary>
        void InitializeEvents()
        {
            // If the editor model has no CurrentResolution field definition, nothing is subscribed
            // and resolution changes never resize the image.
            FieldDefinitionBase currentSourceAreaTable = (FieldDefinitionBase)this.BackgroundLayerDefinitionEditorModel.FieldDefinitionNamed("IBackgroundLayerDefinitionData.CurrentResolution");
            if (currentSourceAreaTable != null ) currentSourceAreaTable.ValueSet += new EventHandler(CurrentResolutionFieldDefinition_ValueSet);
        }
        #endregion

        #region Disose Events
        /// <summary>
        /// Unsubscibe to any events
        /// </summary>
        void DisposeEvents()
        {
            // Looks the field definition up again by the same name and removes a new delegate for
            // the same handler; removal matches by target and method, so the handler added at
            // construction is taken off.
            FieldDefinitionBase currentSourceAreaTable = (FieldDefinitionBase)this.BackgroundLayerDefinitionEditorModel.FieldDefinitionNamed("IBackgroundLayerDefinitionData.CurrentResolution");
            if (currentSourceAreaTable != null) currentSourceAreaTable.ValueSet -= new EventHandler(CurrentResolutionFieldDefinition_ValueSet);
        }
        #endregion

        #region CurrentResolutionFieldDefinition_ValueSet
        /// <summary>
        /// Event handler for when a new resolution value was selected by the user.
        /// </summary>
        void CurrentResolutionFieldDefinition_ValueSet(object sender, EventArgs e)
        {
            // The element at the editor's current position is treated as the layer whose
            // resolution just changed.
            int position = BackgroundLayerDefinitionEditorModel.Position;
            // The cast expects that element to be a BackgroundLayerFileDefinitionData; any other
            // element type throws here.
            BackgroundLayerFileDefinitionData backgroundLayerFileDefinitionData = (BackgroundLayerFileDefinitionData)BackgroundLayerDefinitionEditorModel.BackgroundLayerDefinitionManager.ElementAt(position);
            // CurrentResolution is used as the key into ImageResolutions, so it must name an entry
            // present in that collection.
            ImageSize imageSize = backgroundLayerFileDefinitionData.ImageResolutions[backgroundLayerFileDefinitionData.CurrentResolution];
            // Pushes the selected resolution's size into the image table so the image width and
            // height follow the user's choice.
            this.BackgroundLayerImageTableEditorModel.UpdateElements(imageSize);
        }
        #endregion 

        #endregion 
    }
}
