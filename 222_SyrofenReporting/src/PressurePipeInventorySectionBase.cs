using Syrofen.Support.Support;
using Syrofen.Support.Plugin.ApplicationHost;
using Syrofen.Support.Users;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Framework.About;
using Syrofen.Framework.FileApplication;
using Syrofen.Framework.Plugin.ApplicationHost;
using Syrofen.Framework.Plugin.PluginSupport;
using Syrofen.Framework.Plugin.PluginMigration;
using Syrofen.Framework.Application;
using Syrofen.Support.Plugin.PluginSupport;
using Syrofen.Support.User;
using Syrofen.Support.User.SerializableRecords;
using Syrofen.Framework.Support.ReportDefinition;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application.Template;
using Syrofen.Framework.Datatypes;
using Syrofen.Framework.Plugin.PluginMigration.Project;
using Syrofen.Support.Units;
using Syrofen.Support.GeneralPurposeDataControls;
using Syrofen.Support.Library;
using Syrofen.Domain.Control;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
    /// <summary>
    /// Tabular section under the pressure pipe inventory title. Subclasses supply the rows,
    /// columns, labels and the fill. The title is the same for every scenario.
    /// </summary>
    public abstract class PressurePipeInventorySectionBase : TabularReportSectionBase
    {
        #region Constructors

        public PressurePipeInventorySectionBase(IDomainProject domainProject, int scenarioID)
            : base(domainProject, scenarioID, SectionType.PressurePipeInventory)
        {
        }

        #endregion

        #region Private Properties

        public override string SectionTitle
        {
            get { return TextManager.Current["hr_Section_PressurePipeInventory"]; }
        }

        #endregion
    }
}
