/*
 * Builds a DXF export settings object from three layer managers, adding link layers first, then
 * node layers, then polygon layers. Subclasses supply the per-element size lookup that link layers
 * need when their size flag is set.
 */
using Syrofen.Drawing.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Support.DXF
{
    public abstract class DXFLayerSettingsLoaderBase : IDXFLayerSettingsLoader
    {
        #region Member Variables

        private IDXFExportSettings m_settings;
        private IDomainProject m_project;

        #endregion
        #region Constructor

        public DXFLayerSettingsLoaderBase(IDomainProject project)
        {
            m_project = project;
        }

        #endregion

        #region IDXFLayerSettingsLoader Members

        /// <summary>
        /// Each call creates a new settings object, so results of earlier calls are not reused;
        /// Settings is null until the first call.
        /// </summary>
        public IDXFExportSettings GetDXFLayerSettings(int significantDigits, IDXFLayerInfoManager links, IDXFLayerInfoManager nodes, IDXFLayerInfoManager polygons)
        {
            m_settings = new DXFExportSettings(significantDigits);

            for (int i = 0; i < links.Count; i++)
            {

                // Only link layers with IncludeSize get a size map; node and polygon layers are
                // added as they are.
                if (links[i].IncludeSize)
                    ((DXFLayerInfo)links[i]).ElementIDToSizeMap = GetLinkSizes(links[i].ElementTypeID);

                Settings.DXFLayers.Add(links[i]); 
            }

            for (int i = 0; i < nodes.Count; i++)
                Settings.DXFLayers.Add(nodes[i]);

            for (int i = 0; i < polygons.Count; i++)
                Settings.DXFLayers.Add(polygons[i]);

            return Settings;
        }

        #endregion

        /// <summary>
        /// Returns the sizes for the elements of the given link element type, keyed by element ID.
        /// </summary>
        protected abstract IHmIDToDoubleDictionary GetLinkSizes(int elementTypeID);
        

        #region Protected Properties

        protected IDXFExportSettings Settings
        {
            get { return m_settings; }
        }

        protected IDomainProject Project
        {
            get { return m_project; }
        }

        /// <summary>
        /// Read through the project on every access, so it follows whatever data set the project
        /// currently holds.
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get { return Project.DomainDataSet; }
        }

        #endregion
    }
}
