/*
 * Passes a starting layer definition to an edit-layer handler and carries a result back. The
 * starting definition is fixed by the constructor. The result starts as null and is settable, so
 * it stays null after the event unless a handler assigns one.
 */
using System;

namespace Syrofen.Drawing
{
    public class EditLayerEventArgs : System.EventArgs
    {
        #region Fields
        private ILayerDefinition m_startingLayerDefinition;
        private ILayerDefinition m_layerDefinitionResult;
        #endregion

        #region Constructors

        public EditLayerEventArgs( ILayerDefinition startingLayerDefinition )
        {
            m_startingLayerDefinition = startingLayerDefinition;
            // Null means no result has been supplied yet.
            m_layerDefinitionResult   = null;
        }
        #endregion

        #region Public

        /// <summary>
        /// Gets the StartingLayerDefinition.
        /// </summary>
        public ILayerDefinition StartingLayerDefinition
        {
            get { return m_startingLayerDefinition; }
        }


        /// <summary>
        /// Gets or sets the LayerDefinitionResult.
        /// </summary>
        public ILayerDefinition LayerDefinitionResult
        {
            get { return m_layerDefinitionResult; }
            set { m_layerDefinitionResult = value; }
        }
        #endregion
    }
}
