/*
 * Presents a prototype property grid model as a named report source. The report's fields are the
 * grid model's filtered field definitions, fetched again on every request, and the element label
 * is just the name given at construction.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class PrototypeReportEditorModel : IReportEditorModel, INamable, IDisposable
    {
        private IPropertyGridEditorModel m_prototypePropertyGridEditorModel;
        private string m_name;

        public PrototypeReportEditorModel(string astringName, IPropertyGridEditorModel aprototypePropertyGridEditorModel)
        {
            m_prototypePropertyGridEditorModel = aprototypePropertyGridEditorModel;
            m_name = astringName;
        }

        #region IReportEditorModel Members

        public string ElementLabel
        {
            get { return Name; }
        }

        public string ReportTypeKey
        {
            // This key is fixed and does not depend on the name or the grid model.
            get { return "PrototypeReport"; }
        }

        /// <summary>
        /// This passes straight through to the wrapped grid model, so the report lists whatever
        /// that model's filter yields at the time of the call.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            return m_prototypePropertyGridEditorModel.FilteredFieldDefinitions();
        }

        #endregion

        #region INamable Members

        public string Name
        {
            get { return m_name; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Both references are cleared, so after Dispose, ReportFieldDefinitions would dereference
        /// null and Name returns null.
        /// </summary>
        public void Dispose()
        {
            m_prototypePropertyGridEditorModel = null;
            m_name = null;
        }

        #endregion
    }
}
