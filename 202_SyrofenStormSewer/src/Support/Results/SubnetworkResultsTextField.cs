/*
 * Exposes subnetwork solver results as a read-only long-text field keyed by element ID. GetValue
 * builds a summary from the active scenario's SubnetworkResults result field, whose value is a
 * collection with one row per subnetwork. Each row's root, iteration count, convergence flag and
 * worst-converging pipe become localized text, and element IDs are shown through the Label field.
 * Both the result field and the label field are looked up on first use and cached; bulk GetValues
 * calls are not supported.
 */
namespace Syrofen.StormSewer.Support.Results
{

    #region Using Directives

    using System;
    using System.Collections;

    using Syrofen.Domain;
    using Syrofen.Support.Support;

    #endregion

    public class SubnetworkResultsTextField : IField
    {
        #region IField Members

        //Constructors
        public SubnetworkResultsTextField(IDomainDataSet domainDataSet) {
            m_domainDataSet = domainDataSet; 
        }

        public object GetValue(int id) {
            return this.GetSummary(id);
        }

        /// <summary>
        /// Only single-ID lookups work here; both bulk overloads throw.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids) {
            throw new NotSupportedException();
        }

        public IDictionary GetValues() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Identity and metadata come from the underlying SubnetworkResults field, and setters
        /// write through to it; only the data type differs, reported as LongText for the multi-line
        /// summary.
        /// </summary>
        public int Id { get { return SubnetworkResultsField.Id; } }
        public string Notes { get { return SubnetworkResultsField.Notes; } set { SubnetworkResultsField.Notes = value; } }
        public string Name { get { return SubnetworkResultsField.Name; } }
        public FieldDataType FieldDataType { get { return FieldDataType.LongText; } }
        public string Label { get { return SubnetworkResultsField.Label; } set { SubnetworkResultsField.Label = value; } }
        public string Category { get { return SubnetworkResultsField.Category; } set { SubnetworkResultsField.Category = value; } }

        #endregion

        #region Protected Properties

        protected virtual string NumericalEngineTypeName
        {
            get {
                // Resolves the numerical engine name for the currently active scenario, which the
                // result-field lookup depends on.
                IScenario myScenario = (IScenario) DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
                return myScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            }
        }

        protected IDomainDataSet DomainDataSet {
            get { return m_domainDataSet; }
        }

        protected IField SubnetworkResultsField
        {
            get
            {
                // Looked up on first access and then kept, so the engine name comes from whichever
                // scenario is active at that moment.
                if (m_fieldSubnetworkResults == null)
                    m_fieldSubnetworkResults = (m_fieldSubnetworkResults =
                        DomainDataSet.ScenarioManager.ResultField("SubnetworkResults", NumericalEngineTypeName));

                return m_fieldSubnetworkResults;
            }
        }

        #endregion

        #region Protected Methods

        ///<summary>
        /// Internal function to create string for available SubnetworkResults fields.
        ///</summary>
        protected virtual string GetSummary(int id)
        {
            // Results
            if (((IResultField)SubnetworkResultsField).HasResults(id))
            {
                // The value is a list manager whose fields are read by row index; a null list
                // gives an empty summary.
                ICollectionFieldListManager subnetResultsList = (ICollectionFieldListManager)SubnetworkResultsField.GetValue(id);
                string summary = string.Empty;
                if(subnetResultsList != null)
                {
                    IField f_subnetRootID = subnetResultsList.Field("SubnetworkResults_SubnetworkRootID");
                    IField f_subsurfaceIterations = subnetResultsList.Field("SubnetworkResults_SubsurfaceIterations");
                    IField f_converged = subnetResultsList.Field("SubnetworkResults_Converged");
                    IField f_worstConvergencePipeID = subnetResultsList.Field("SubnetworkResults_WorstConvergencePipeID");
                    
                    // Here i is a row index into the list, not an element ID; element IDs come
                    // from the row's own fields.
                    for (int i = 0; i < subnetResultsList.Count; i++)
                    {
                        int subnetworkRootID = (int)f_subnetRootID.GetValue(i);
                        int subsurfaceIterations = (int)f_subsurfaceIterations.GetValue(i);
                        bool converged = (bool)f_converged.GetValue(i);
                        int worstConvergencePipeID = (int)f_worstConvergencePipeID.GetValue(i);

                        //Internationalization
                        string subnetRootString = TextManager.Current["Summary_NetworkRoot", GetLabel(subnetworkRootID)];
                        // The iteration count is formatted with the invariant culture, so its
                        // digits do not change with the user's locale.
                        string iterationString = TextManager.Current["Summary_Iterations", 
                            subsurfaceIterations.ToString(System.Globalization.CultureInfo.InvariantCulture)];

                        string convergedString = String.Empty;
                        string worstConvString = String.Empty;

                        // A worst-convergence pipe ID of zero or less counts as none, and its text
                        // is left out.
                        if (worstConvergencePipeID > 0)
                        {
                            worstConvString = TextManager.Current["Summary_WorstConvergencePipe",
                                GetLabel(worstConvergencePipeID)];
                        }

                        if (converged)
                        {
                            convergedString = TextManager.Current["Summary_Converged"];
                        }                      
                        else
                        {
                            convergedString = TextManager.Current["Summary_NotConverged"];                            
                        }

                        // Pieces are appended in the order root, iterations, convergence, worst
                        // pipe.
                        summary = summary + subnetRootString + iterationString + convergedString + worstConvString;

                        // Rows are separated by a blank line, with none after the last: with two
                        // rows the result is row0 + "\n\n" + row1.
                        if (i < subnetResultsList.Count - 1)
                            summary += "\n\n";
                    }
                }
                return summary;
            }

            // An element without results gives an empty string, the same as a null result list.
            return String.Empty;
        }

        protected string GetLabel(int id)
        {
            // Maps an element ID to its display label, so the summary names elements instead of
            // showing raw IDs.
            return (string)LabelField.GetValue(id);
        }
        #endregion

        private IField LabelField
        {
            get
            {
                // Resolved once from the field manager for domain elements and reused on every
                // later label lookup.
                if (m_fieldLabel == null)
                    m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                return m_fieldLabel;
            }
        }

        #region Private Members

        private IDomainDataSet m_domainDataSet;
        private IField m_fieldSubnetworkResults;        
        private IField m_fieldLabel;

        #endregion
    }
}
