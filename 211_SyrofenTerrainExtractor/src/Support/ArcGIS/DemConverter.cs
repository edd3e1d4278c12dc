using System;
using System.IO;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
  
namespace Syrofen.TerrainExtractor.Support.ArcGIS
{
    public class DemConverter
    {
        // 06/09/2005 added this CTOR because binary compatibility
        // was breaking for the ArcGIS Tex line source.  Therefore we
        // needed to add back the default CTOR
        public DemConverter()
        {
        }

        /// <summary>
        /// Output raster format passed to the USGS DEM import.
        /// </summary>
        static readonly string RASTER_FORMAT = "GRID";

        /// <summary>
        /// This function will take the given demFilename and create a datasetName and datasetPath and
        /// convert the USGS DEM into a raster file that will be used outside of the DEMReader object for
        /// extraction.
        /// </summary>
        /// <param name="demFilename">The file name of the USGS DEM.</param>
        /// <param name="datasetName">The name of the dataset that is made.</param>
        /// <param name="datasetPath">The path to the temporary location of the dataset that is made.</param>
        public void ConvertUSGSDemToRaster(string demFilename, out string datasetName, out string datasetPath, int hwnd)
        {
            datasetName = Path.GetFileNameWithoutExtension(demFilename);

            // Create Name of Temporary directory

            string temp = Path.GetTempPath() + "\\Vendor\\TRex\\" + datasetName + "_" + SupportLibrary.CreateUniqueDateTimeBasedLabel();
            datasetPath = SupportLibrary.EnsureBackslash(temp);

            // Create directory on disk if it does not exists
            if( !Directory.Exists(temp) )
                Directory.CreateDirectory(temp);

            // This begins the process for converting the USGS DEM
            // into a raster format which is useable by our HEC programs

            ESRI.ArcGIS.DataSourcesRaster.RasterWorkspaceFactoryClass rasterWorkspaceFactory = new ESRI.ArcGIS.DataSourcesRaster.RasterWorkspaceFactoryClass();
            ESRI.ArcGIS.DataSourcesRaster.IRasterWorkspace rasterWorkspace = null;
            ESRI.ArcGIS.Geodatabase.IRasterDataset rasterDataset = null;
            // The workspace opens the folder created above, so the folder must exist first.
            rasterWorkspace = ((ESRI.ArcGIS.DataSourcesRaster.IRasterWorkspace)(rasterWorkspaceFactory.OpenFromFile(datasetPath, hwnd)));
            ESRI.ArcGIS.GeoAnalyst.IRasterImportOp rasterImportOp = new ESRI.ArcGIS.GeoAnalyst.RasterConversionOpClass();

            rasterDataset = rasterImportOp.ImportFromUSGSDEM(
                demFilename,
                ((ESRI.ArcGIS.Geodatabase.IWorkspace)(rasterWorkspace)),
                datasetName,
                RASTER_FORMAT);

            // Clearing the locals does not release the COM objects; they live until collected.
            rasterWorkspaceFactory = null;
            rasterWorkspace = null;
            rasterDataset = null;
            rasterImportOp = null;
        }

        /// <summary>
        /// This function will take the given demFilename, and the resulting dataset name and dataset path.  Note that for SDTS the
        /// datasetName and the actual demFilename may be different.
        /// </summary>
        /// <param name="demFullFilename">The file name of the SDTS DEM directory (not file).</param>
        /// <param name="datasetName">The name of the dataset that is made.</param>
        /// <param name="datasetPath">The path to the temporary location of the dataset that is made.</param>
        public void ConvertSDTSDemToRaster(string demFullFilename, out string datasetName, out string datasetPath)
        {
            datasetName = Path.GetFileName(demFullFilename);
            // The path returned to the caller is the one used for conversion.
            GetRasterDatasetPath(demFullFilename, Path.GetTempPath(), datasetName, out datasetPath);
            if (!ConvertSDTSDemToRaster(demFullFilename, datasetName, datasetPath))
                throw new InvalidOperationException("SDTS DEM conversion did not complete: " + demFullFilename);
        }

        /// <summary>
        /// Find the installation directory of the current version of ArcGIS
        /// </summary>
        /// <returns>The directory of the ArcGIS installation.</returns>
        private string GetArcGISInstallationDirectory()
        {
            Microsoft.Win32.RegistryKey regKey=null;
            string arcGISInstallationDirectory=String.Empty;

            //ArcGIS 8.x
            regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\ESRI\ArcInfo\Desktop\8.0");

            //ArcGIS 9.x
            if (regKey == null)
            {
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\ESRI\ArcInfo\Desktop\9.0");
                if (regKey == null)
                {
                    throw new NullReferenceException(TextManager.Current["ht.ArcGISNotFound"]);
                }
            }
        
            return (string)regKey.GetValue("InstallDir");
        } 
            
          
        /// <summary>
        /// This function will take the given demFilename, and the resulting dataset name.  Note that
        /// for SDTS the datasetName and the actual demFilename may be different.
        /// </summary>
        /// <param name="demFullFilename">The file name of the SDTS DEM dirtory (not file).</param>
        /// <param name="datasetName">The name of the dataset that is made.</param>
        /// <param name="datasetPath">The temporary folder the dataset is written to.</param>
        private bool ConvertSDTSDemToRaster(string demFullFilename, string datasetName, string datasetPath)
        {
            if (!Directory.Exists(datasetPath))
                Directory.CreateDirectory(datasetPath);
 
            // Create command line to run aisdtsr2g application with
            string arcGISInstallationDirectory = GetArcGISInstallationDirectory();
            string pathToConverter = System.IO.Path.Combine(arcGISInstallationDirectory, @"bin\aisdtsr2g.exe");
            
            // Create Process start info to use to run new Process
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
        
            processStartInfo.FileName = pathToConverter;
            // The input is passed relative to the working directory, the DEM's folder, and the
            // output as the full dataset path.
            processStartInfo.Arguments = "\".\\" + datasetName + "\" \"" + Path.Combine(datasetPath, datasetName) + "\" 1 DD Convert";
            processStartInfo.WorkingDirectory = Path.GetDirectoryName(demFullFilename);
            processStartInfo.UseShellExecute = false;
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            TraceLibrary.WriteLine(HmTraceLevel.Informational, "SDTS Export: WorkingDir = <" + processStartInfo.WorkingDirectory + ">");
            TraceLibrary.WriteLine(HmTraceLevel.Informational, "SDTS Export: App = <" + processStartInfo.FileName + ">");
            TraceLibrary.WriteLine(HmTraceLevel.Informational, "SDTS Export: Command = <" + processStartInfo.Arguments + ">");

            // Run the aisdtsr2g application
            System.Diagnostics.Process converter_process = System.Diagnostics.Process.Start(processStartInfo);
            
            // Pumps messages once before the blocking wait; the UI is unresponsive until the
            // converter exits.
            System.Windows.Forms.Application.DoEvents();

            // Wait for the aisdtsr2g task to complete successfully
            converter_process.WaitForExit();

            int rc = converter_process.ExitCode;

            TraceLibrary.WriteLine(HmTraceLevel.Informational, "SDTS Export: Exit Code = <" +  converter_process.ExitCode.ToString(System.Globalization.CultureInfo.InvariantCulture) + ">");

            // Exit code 0 counts as success; the caller's public overload checks this result.
            return (rc == 0);
        }

        private void GetRasterDatasetPath(string demFullFilename, string tempPath, string datasetName, out string datasetPath)
        {
            string temp = Path.Combine(tempPath, "Vendor\\TRex\\" + datasetName + "_" + SupportLibrary.CreateUniqueDateTimeBasedLabel());
            datasetPath = SupportLibrary.EnsureBackslash(temp);
        }
    }
}
