/*
 * Customizes the status manager form with a help topic and uses the external database link to
 * decide whether the stats page always shows and to build the stats generator.
 */
#region Imports

using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.User;

#endregion

namespace Syrofen.ModelBuilder.Forms
{
    public class ModelBuilderStatusManagerForm : StatusManagerForm
    {
        /// <summary>
        /// Must not be null: the stats-page check reads its sync options directly.
        /// </summary>
        IExternalDatabaseLink m_externalDatabaseLink;

        #region Construction

        public ModelBuilderStatusManagerForm(StatusManager astatusmgr, HtmlHelp ahtmlhelp, IExternalDatabaseLink externalDatabaseLink)
            : base(astatusmgr, ahtmlhelp)
        {
            // F1 on this form opens the topic for this keyword.
            m_helpProvider.SetHelpKeyword(this, "40015");
            m_helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            m_externalDatabaseLink = externalDatabaseLink;
        }
        
        #endregion

        protected override bool ShouldAlwaysShowStatsPage()
        {
            return m_externalDatabaseLink.SyncOptions.SnapshotsEnabled;
        }

        protected override StatusManagerStatsGenerator GetStatsGenerator()
        {
            // Built on first request and then reused from the base field.
            if (m_statusmgrGenerator == null)
            {
                m_statusmgrGenerator = new ModelBuilderStatusManagerStatsGenerator(m_statusmgr, m_externalDatabaseLink);
            }
            return m_statusmgrGenerator;
        }
    }
}
