using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Support.User;


namespace Syrofen.Drawing.Control.Application
{
    /// <summary>
    /// Image variant of the background layer input model; it adds only an image table editor model
    /// on top of what the base class holds.
    /// </summary>
    public class BackgroundLayerImageInputControlModel : BackgroundLayerInputControlModel
    {
        #region Member Variables
        /// <summary>
        /// Set once in the constructor and exposed read-only, so callers share the instance passed
        /// in rather than a copy.
        /// </summary>
        BackgroundLayerImageTableEditorModel m_tableEditorModel;
        #endregion

        #region Constructors

        /// <remarks>
        /// A background layer drawing may contain image files that need to be input.
        /// This class manages the initialization and tranfer of image file dependencies
        /// </remarks>
        public BackgroundLayerImageInputControlModel(string astringName, IApplicationModel amodel, BackgroundLayerType abackgroundLayerType, BackgroundLayerDefinitionEditorModelBase aEditorModel, BackgroundLayerTreeUserControlModel aTreeUserControlModel, BackgroundLayerImageTableEditorModel atableEditorModel)
            : base(astringName,amodel,abackgroundLayerType,aEditorModel,aTreeUserControlModel)
        {
            m_tableEditorModel = atableEditorModel;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The model for the image table editor model
        /// </summary>
        public BackgroundLayerImageTableEditorModel BackgroundLayerImageTableEditorModel { get { return m_tableEditorModel; } }
        #endregion
  }
}
