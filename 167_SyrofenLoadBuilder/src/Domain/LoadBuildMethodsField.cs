/*
 * A read-only field over a load builder manager that reports, for each element, which load builder
 * method it uses. Its Id is fixed at 8, its data type at Integer, and its label is looked up in
 * the text manager by the field name. The setters for Notes, Label and Category discard what they
 * are given, and both bulk GetValues overloads return null, so values can only be read one
 * position at a time.
 */
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.LoadBuilder.Domain
{
    public class LoadBuildMethodsField : IField
    {
        private LoadBuilderManagerBase m_managerLoadBuilder;

        public LoadBuildMethodsField(LoadBuilderManagerBase amanagerLoadBuilder)
        {
            m_managerLoadBuilder = amanagerLoadBuilder;
        }

        public object GetValue(int aiID)
        {
            // aiID is passed straight to ElementAt as a position; an element that is not a
            // LoadBuildMethodBase makes the cast throw InvalidCastException.
            return ((LoadBuildMethodBase) LoadBuilderManager.ElementAt(aiID)).LoadBuilderMethod;
        }

        public IDictionary GetValues(HmIDCollection hmIDs)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        public int Id
        {
            get { return 8; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        public string Name
        {
            get { return LoadBuilderFieldNames.LoadBuilderMethodType; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public string Label
        {
            // Label text is resolved at each read from TextManager.Current keyed by Name, so it
            // follows the current text set.
            get { return TextManager.Current[Name]; }
            set { }
        }

        public string Category
        {
            get { return string.Empty; }
            set { }
        }

        #region Private data

        private LoadBuilderManagerBase LoadBuilderManager
        {
            get { return m_managerLoadBuilder; }
        }

        #endregion
    }
}
