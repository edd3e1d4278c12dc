/*
 * Runs a controls import through the shared data-exchange base class, wrapping the run with the
 * controls data source's own before and after hooks.
 */
using System.Reflection;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#region Shared using block

using SyrofenStrings = Syrofen.Water.DataExchange.Controls.SyrofenStrings;

#endregion

namespace Syrofen.Water.DataExchange.Controls
{
    public class ControlsImporter : DataExchangeBase
    {
        #region Constructor
        public ControlsImporter(IImporterDataSource importerDataSource, IDomainDataSet domainDataSet, IProject project)
            : base(importerDataSource, domainDataSet, project)
        {
            // Types are resolved by reflection from the data source's assembly rather than from
            // this one.
            SetReflectionAssembly(importerDataSource.GetType().Assembly);
        } 
        #endregion

        #region Overrides
        protected override void AfterExecute(XmlTextReader xmlReader)
        {
            ((ControlsImporterDataSource)ImporterDataSource).AfterImport();
            // The data source finishes its import before the base class's after-step runs. The
            // data source must be a ControlsImporterDataSource, or the cast fails.
            base.AfterExecute(xmlReader);
        }

        protected override void BeforeExecute(XmlTextReader xmlReader)
        {
            // Base setup runs first and then the data source prepares, mirroring the order of the
            // after-step.
            base.BeforeExecute(xmlReader);
            ((ControlsImporterDataSource)ImporterDataSource).BeforeImport();
        } 
        #endregion
    }
}
