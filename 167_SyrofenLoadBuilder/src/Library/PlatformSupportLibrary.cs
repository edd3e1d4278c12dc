/*
 * Creates the load builder's IDataSet by type name through reflection, choosing either an
 * Esri-backed or a standard implementation. The target assembly is bound with the version and
 * public key token of the assembly that holds PropertyConnectionNearestElementLibrary, so the data
 * assemblies must carry the same version and signing. In the ArcGIS case, the new data set is then
 * opened on the current project's feature dataset. That dataset is reached by reflection through
 * the Syrofen.ArcGIS assembly and passed as a COM IUnknown pointer.
 */
using System;
using System.Reflection;
using System.Text;
using Syrofen.LoadBuilder.Calculations;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;

namespace Syrofen.LoadBuilder.Library
{
	public static class PlatformSupportLibrary
	{
        /// <summary>
        /// Only the ArcGIS instance is opened here; the standard one is returned as created.
        /// </summary>
        public static IDataSet NewDataSet(bool isArcGIS)
        {
            string fullTypeName ;
            string fullAssemblyName ;
            if (isArcGIS)
            {
                fullTypeName = "Syrofen.LoadBuilder.Calculations.Data.Esri.EsriDataSet";
                fullAssemblyName = "Syrofen.LoadBuilder.Data.Esri";
            }
            else
            {
                fullTypeName = "Syrofen.LoadBuilder.Calculations.Data.StandardDataSet";
                fullAssemblyName = "Syrofen.LoadBuilder.Data";
            }

            var assemblyName = typeof(PropertyConnectionNearestElementLibrary).Assembly.GetName();
            var sb = new StringBuilder(17);
            var publicKeyToken = assemblyName.GetPublicKeyToken();
            // Writes each token byte as two lowercase hex digits, which is the form a full
            // assembly display name uses.
            foreach (var b in publicKeyToken)
            {
                sb.AppendFormat( "{0:x2}", b);
            }

            var actualFullAssemblyName = string.Format("{0}, Version={1}, Culture=neutral, PublicKeyToken={2}", 
                fullAssemblyName, assemblyName.Version, sb.ToString());


            // CreateInstance loads the assembly by its full display name and returns an
            // ObjectHandle; Unwrap yields the object, and the cast throws if the type does not
            // implement IDataSet.
            var handleOfObjCreated = Activator.CreateInstance(actualFullAssemblyName,  fullTypeName);
            IDataSet returnValue =  (IDataSet)handleOfObjCreated.Unwrap();

            if (isArcGIS)
            {
                OpenDataSet(returnValue, actualFullAssemblyName, assemblyName.Version, sb.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Every step resolves types and members by name string, so renaming any of them in those
        /// assemblies fails only at run time, when the lookup returns null.
        /// </summary>
        private static void OpenDataSet(IDataSet dataSet, string esriDataSetfullAssemblyName, Version assemblyVersion, string publicKeyToken)
        {
            var syrofenArcGISAssemblyFullName =
                string.Format("{0}, Version={1}, Culture=neutral, PublicKeyToken={2}", "Syrofen.ArcGIS",
                              assemblyVersion,
                              publicKeyToken);
            var arcGisAssembluyName = new AssemblyName(syrofenArcGISAssemblyFullName);

            // Syrofen.ArcGIS is loaded with the same version and token as this library's own
            // assembly.
            Assembly arcGisAssembly = Assembly.Load(arcGisAssembluyName);

            var applicationManagerBaseType = arcGisAssembly.GetType("Syrofen.ArcGIS.ApplicationManagerBase");

            MethodInfo m = applicationManagerBaseType.GetMethod("GetInstance");
            object instance = m.Invoke(null /*only used for static method*/, new object[] { /*parameter list for method*/ });

            // The chain runs from the singleton's CurrentProject to that project's
            // ArcGISProjectGeodatabase and then to its FeatureDataset; the interface types supply
            // the property metadata that each GetValue call uses.
            PropertyInfo projectInfoProperty = applicationManagerBaseType.GetProperty("CurrentProject");
            object project = projectInfoProperty.GetValue(instance, null);

            var syrofenArcGISProjectType = arcGisAssembly.GetType("Syrofen.ArcGIS.IArcGISProject");
            PropertyInfo geodatabaseProperty = syrofenArcGISProjectType.GetProperty("ArcGISProjectGeodatabase");
            object projectFeatureDatabase = geodatabaseProperty.GetValue(project, null);

            var projectDatabaseType = arcGisAssembly.GetType("Syrofen.ArcGIS.IArcGISProjectGeodatabase");
            PropertyInfo featureDataSetProperty = projectDatabaseType.GetProperty("FeatureDataset");
            object esriFeatureDataSit = featureDataSetProperty.GetValue(projectFeatureDatabase, null);

            // Open receives the feature dataset as a raw IUnknown pointer rather than as the
            // managed object.
            var esriFeatureDataSet = Marshal.GetIUnknownForObject(esriFeatureDataSit);

            // arcGisAssembly is reused to hold the Esri data set assembly, loaded by the same full
            // name that created dataSet, so Open is looked up on that same type.
            arcGisAssembly = Assembly.Load(esriDataSetfullAssemblyName);
            var esriDataSetType = arcGisAssembly.GetType("Syrofen.LoadBuilder.Calculations.Data.Esri.EsriDataSet");

            MethodInfo openMethod = esriDataSetType.GetMethod("Open");
            openMethod.Invoke(dataSet, new object[] { esriFeatureDataSet });
        }


    }
}
