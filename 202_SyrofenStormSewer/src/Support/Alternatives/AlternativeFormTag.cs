/*
 * Pairs a Windows Forms form with the project and the integer alternative ID it was opened for.
 * The constructor sets all three values, and the read-only properties return them unchanged.
 */
using Syrofen.Framework.Application;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Support.Alternatives
{
    public class AlternativeFormTag
    {
        private Form m_form;
        private IProject m_project;
        private int m_alternativeID;

        /// <summary>
        /// Stores the arguments as passed, with no null checks, so any property can return null.
        /// </summary>
        public AlternativeFormTag(Form frm, IProject project, int alternativeID)
        {
            m_form = frm;
            m_project = project;
            m_alternativeID = alternativeID;
        }

        #region Properties

        public Form Form
        {
            get { return m_form; }
        }

        public IProject AssignedProject
        {
            get { return m_project; }
        }

        public int AlternativeID
        {
            get { return m_alternativeID; }
        }

        #endregion

    }

}
