using System;
using Syrofen.Framework;

namespace Syrofen.Drawing
{
    //////////////////////////////////////////////////////////////////////////
    // Class: RenameLayerEventArgs
    //
    /// <summary>
    /// Event arguments for <see cref="ILayer.RenameLayer"/> event.
    /// </summary>
    public class RenameLayerEventArgs : EventArgs
    {
        private ILayerDefinition m_layerDefinition;
        private string m_labelResult;

        //////////////////////////////////////////////////////////////////////////
        // Constructor:  RenameLayerEventArgs
        //
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameLayerEventArgs"/> class.
        /// </summary>
        /// <param name="layerDefinition">The layer.</param>
        public RenameLayerEventArgs(ILayerDefinition layerDefinition)
        {
            m_layerDefinition = layerDefinition;
            m_labelResult = null;
        } // RenameLayerEventArgs()


        public ILayerDefinition LayerDefinition
        {
            get
            {
                return m_layerDefinition;
            }
        }


        //////////////////////////////////////////////////////////////////////////
        // Property:  LabelResult
        //
        // <summary>
        // Gets/sets the label result. This string is set by the event handler.
        // </summary>
        public string LabelResult
        {
            get
            {
                return m_labelResult;
            }
            set
            {
                m_labelResult = value;
            }
        }
    }
}
