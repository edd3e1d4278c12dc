using System.Text;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{	
	/// <summary>
	/// Base class to use for sections that want to use the 
	/// extended node data.
	/// </summary>
    public abstract class TRVExtendedNodeSectionElementBase : ReportDefinitionSectionElementBase
    {
        #region Constructors

        public TRVExtendedNodeSectionElementBase(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
            // Created here so Count and AddRange work before any Read.
            AdditionalScenarios = new HmIDCollection();

            // Default Extended Node Data Graph Type
            ExtendedNodeDataGraphType = 1;
        }

        #endregion

        /// <summary>
        /// The node for which extended data has been collected
        /// and will be presented in a data graph.
        /// </summary>
        public int ExtendedNodeDataNodeID { get; set; }
    
        /// <summary>
        /// The type of graph to create from the extended node data.
        /// </summary>
        public int ExtendedNodeDataGraphType { get; set; }

		/// <summary>
		/// IDs of the additional scenarios to overlay in the extended node data.
		/// </summary>
        public HmIDCollection AdditionalScenarios { get; set; }

		/// <summary>
		/// The text that gets displayed in the properties grid for additional scenarios.
		/// </summary>
        public string AdditionalScenariosLabel
        {
            // The label is derived from the scenario count and the setter ignores input, so the
            // property grid can show it without changing data.
            get { return TextManager.Current["additionalScenariosText", AdditionalScenarios.Count.ToString()]; }
            set { }
        }
		
        /// <summary>
        /// Gets the scenario list in a CSV tokenized string of ints.
        /// </summary>
        /// <returns></returns>
        protected string GetScenarioList()
        {
            var scenarioList = new StringBuilder();
            // Joins the IDs with commas and no trailing comma; for IDs 3, 7 and 12 the result is
            // "3,7,12".
            for (var i = 0; i < AdditionalScenarios.Count; ++i)
            {
                if (i < AdditionalScenarios.Count - 1)
                {
                    scenarioList.Append(AdditionalScenarios[i].ToString() + ",");
                }
                else
                {
                    scenarioList.Append(AdditionalScenarios[i]);
                }
            }

            return scenarioList.ToString();
        }

        /// <summary>
        /// Converts a CSV tokenized string to an array of int scenario IDs.
        /// </summary>
        /// <param name="scenarios">The CSV tokemized string of scenario IDs.</param>
        /// <returns></returns>
        protected int[] GetScenarioList(string scenarios)
        {
            string[] tokenizedScenarios = StringLibrary.TokenizeCsv(scenarios);
            var scenarioArray = new int[tokenizedScenarios.Length];

            for (var i = 0; i < tokenizedScenarios.Length; ++i)
            {
                // Any token that is not a plain integer throws, so a bad scenario list fails the
                // whole read.
                scenarioArray[i] = int.Parse(tokenizedScenarios[i]);
            }
            return scenarioArray;
        }
    }
}
