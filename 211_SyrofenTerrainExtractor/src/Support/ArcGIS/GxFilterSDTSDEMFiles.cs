using System;
using ESRI.ArcGIS.Catalog;
using Syrofen.Support.Support; 


namespace Syrofen.TerrainExtractor.Support.ArcGIS
{
    /// <summary>
    /// ArcCatalog filter that offers folders and files ending in "ddf" when picking SDTS DEMs.
    /// </summary>
    public class GxFilterSDTSDEMFiles : IGxObjectFilter
    {
        #region Constructor

        public GxFilterSDTSDEMFiles()
        {

        }
        #endregion Constructor


        #region IGxObjectFilter Members

        public bool CanChooseObject(IGxObject Object, ref esriDoubleClickResult result)  
        {
            // The sdts file we are looking for does not have a file extension, so we must display all
            // Only show the ddf files in the list since the GxFilterDEMFiles shows the metadata
            if (Object.FullName.ToLower(System.Globalization.CultureInfo.InvariantCulture).EndsWith("ddf"))
            {
                return true;
            }
            return false;
        }


        public string Description
        {
            get
            {
                return TextManager.Current["ht.DataSourceFileNameSDTS"];
            }
        }

        public bool CanSaveObject(IGxObject Location, string newObjectName, ref bool objectAlreadyExists)
        {
            // The filter is for opening only, never saving.
            return false;        
        }

        public bool CanDisplayObject(IGxObject Object)
        {
            string goCategory = Object.Category;

            // Folders stay visible so the user can browse down to the ddf files.
            if (string.Compare(goCategory, "Folder", false, System.Globalization.CultureInfo.InvariantCulture) == 0 || string.Compare(goCategory, "FolderConnection", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return true;
            }

            // The sdts file we are looking for does not have a file extension, so we must display all
            // Only show the ddf files in the list since the GxFilterDEMFiles shows the metadata
            
            if (Object.FullName.ToLower(System.Globalization.CultureInfo.InvariantCulture).EndsWith("ddf"))
            {
                return true;
            }

            return false;
        }

        public string Name
        {
            get
            {
                return TextManager.Current["ht.DataSourceFileNameSDTS"];
            }
        }
        #endregion IGxObjectFilter Members
    }

}
