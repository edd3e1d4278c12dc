/*
 * Creates the numerical engine object for an engine type by reflection. The exact name
 * "NullEngine" short-circuits to a NullNumericalEngine. Otherwise the solver assembly is loaded by
 * name through AssemblyLibrary from the directory GetPreferredPath picks. The named class is found
 * there, and its constructor taking (IDomainDataSet, string) is invoked with the data set and
 * engine name. Any failure in that path is wrapped in an ApplicationException with a localized
 * message naming the engine, keeping the original as inner exception.
 */
#region Using directives

using System;
using System.IO;

using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Handles all reflection related methods.
    /// </summary>
    internal sealed class NumericalEngineLibrary
    {
        /// <summary>
        /// Private constructor: the class has only static members and is never instantiated.
        /// </summary>
        private NumericalEngineLibrary()
        {
        }

        public static INumericalEngine InstantiateNumericalEngine(IDomainDataSet domainDataSet,
            INumericalEngineType numericalEngineType)
        {
            INumericalEngine methodologyModel = null;

            if (numericalEngineType.Name == "NullEngine")
                return new NullNumericalEngine(domainDataSet, numericalEngineType.Name);
            try
            {
                string libraryName = numericalEngineType.CalculationAssemblyName;
                System.Reflection.Assembly solverAssembly =
                    AssemblyLibrary.GetSolverAssembly(libraryName , GetPreferredPath(
                    (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource));
                string solverClassName = numericalEngineType.CalculationClassName;
                // Assembly.GetType returns null for an unknown class name; the following call then
                // throws inside the try, so it surfaces as the wrapped ApplicationException.
                Type numEngineType = solverAssembly.GetType(solverClassName);
                object numEngineInstance = numEngineType.GetConstructor(
                    new Type[] { typeof(IDomainDataSet), typeof(string) }).Invoke(new object[] { domainDataSet , numericalEngineType.Name });
                methodologyModel = (INumericalEngine)numEngineInstance;

            }
            catch ( Exception e)
            {
                throw new ApplicationException(TextManager.Current["ex_CouldntLoadNumericalEngineClass",
                                                                       new string[] { numericalEngineType.Name }] , e);
            }
            return methodologyModel;
        }

        private static string GetPreferredPath(IDataSourceConnection datasource)
        {
            // For a GenericDataSource the directory of its expected schema version file is used;
            // otherwise the executing assembly's directory. Both are URIs, and Uri.LocalPath turns
            // them into file system paths.
            if ( datasource is GenericDataSource )
                return Path.GetDirectoryName(new Uri( ((GenericDataSource)datasource).ExpectedSchemaVersionFileName ).LocalPath);

            return Path.GetDirectoryName(new Uri( System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase ).LocalPath);
        }
    }
}
