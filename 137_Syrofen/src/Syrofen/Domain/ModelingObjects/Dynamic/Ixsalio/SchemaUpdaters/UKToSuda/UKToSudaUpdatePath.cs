using System.Linq;
using System.IO;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda;
using Syrofen.Support.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda
{
    /// <summary>
    /// Defines the schema update path that is run when the user converts a UK file.
    /// 
    /// Note - There are actual three update paths that take place in this process.  The first old files are converted to UK 1.3x from
    /// UK 1 and UK 2. These four path updates are ran by SudsDataProcessor.ConversionDataProcessor; the 1.3x to SUDS conversion
    /// is done by the the path in this class.
    /// </summary>
    public class UKToSudaUpdatePath : Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support.SchemaUpdatePath
    {
        #region Private Members

        private Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DomainFacade _OldUKFacade;
        private UKVersion _ukVersion;

        #endregion
        #region Constructors

        public UKToSudaUpdatePath(SchemaVersion currentVersion) :base(currentVersion)
        { }

        #endregion
        #region Method Overrides

        /// <summary>
        /// When the temporary database is missing or has no UK subschema, no updaters are added and
        /// the path only runs the base update.
        /// </summary>
        public override void InitializeSchemaUpdaters()
        {
            if (OpenOldUKFileIfExists(GetTempMDBPath()))
            {
                AddSchemaUpdater(new UKCatchmentUpdater(this.DataSetType, this.ProgressIndicator, _OldUKFacade.DataSet, _ukVersion));
                AddSchemaUpdater(new UKCatchBasinUpdater(this.DataSetType, this.ProgressIndicator, _OldUKFacade.DataSet));
                AddSchemaUpdater(new UKCatalogInletUpdater(this.DataSetType, this.ProgressIndicator, _OldUKFacade));
                AddSchemaUpdater(new UKEngineUpdater(this.DataSetType, this.ProgressIndicator, _OldUKFacade, _ukVersion));
                AddSchemaUpdater(new UKStormEventGroupTypeUpdater(this.DataSetType, this.ProgressIndicator, _OldUKFacade));
            }
        }

        private string GetTempMDBPath()
        {
            // The fixed name means one temporary file per user temp folder, which is deleted once
            // the post update runs.
            return Path.Combine(Path.GetTempPath(), @"tempdb.$$.mdb");
        }

        // Opens the old database with the File Name argument if it exists.
        // Returns false if the file doesn't exist or holds no UK subschema.
        private bool OpenOldUKFileIfExists(string fileName)
	    {
            _OldUKFacade = new DomainFacade();            
		    if (File.Exists(fileName)) 
		    {   
                _OldUKFacade.OpenDataSet(fileName);
                if (CheckForUKSubschema())
                {
                    // The version must be known before the updaters that take it are built in
                    // InitializeSchemaUpdaters.
                    FigureOutUkVersion();
                    UnhideUKSchema();
                    return true;
                }
		    }
		    return false;
	    }

        private void FigureOutUkVersion()
        {
            // The engine type's presence is what separates SS3 files from SS2 files.
            if (_OldUKFacade.DataSet.DomainDataSetType().NumericalEngineTypeExists("IxsalioProductEngine"))
            {
                _ukVersion = UKVersion.SS3;
            }
            else
            {
                _ukVersion = UKVersion.SS2;
            }
        }

        /// <summary>
        /// Clears the hidden flag so the UK schema can be read during conversion. Any failure is
        /// swallowed and reported only through the return value, which the caller ignores.
        /// </summary>
        private bool UnhideUKSchema()
        {
            bool result = true;
            try
            {
                _OldUKFacade.DataSource.BeginSchemaEdit();
                _OldUKFacade.DataSource.DomainDataSetType("UKStormCAD").CanBeHidden = false;
                _OldUKFacade.DataSource.EndSchemaEdit();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private bool CheckForUKSubschema()
        {
            return _OldUKFacade.ContainsSubschema("UKStormCAD");
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            try
            {
                base.RunPostUpdate(dataSet);
            }
            finally
            {
                _OldUKFacade.Close();
                DeleteTempMdb();
            }
        }

        private void DeleteTempMdb()
        {
            if (File.Exists(GetTempMDBPath()))
            {
                File.Delete(GetTempMDBPath());
            }
        }
        #endregion
    }
}
