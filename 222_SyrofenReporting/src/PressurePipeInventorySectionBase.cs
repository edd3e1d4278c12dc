/*
 * Abstract base for tabular pressure pipe inventory sections. It fixes the section type to
 * PressurePipeInventory and takes the title from a text resource, while derived classes supply the
 * rows, columns and cell values.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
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
