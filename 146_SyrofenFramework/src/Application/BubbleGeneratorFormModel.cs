/*
 * Form model for creating a bubble animation. It offers three drop-down lists (size, speed,
 * color), and each holds the same six labelled ids, 0 to 5. The constructor captures the current
 * project and its domain data set, and both are used later to find the active scenario. The
 * Handle*SelectionChanged methods store the chosen ids, which GenerateAnimation passes to
 * BubbleGeneratorJSONCreator with a base name built from the project label and the active scenario
 * id. The static GetFileName helpers build names of the form file_dataset_scenario.ext.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.LicensingFacade;


namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Pairs a numeric option id with the localized label shown in a drop-down.
    /// </summary>
    public struct BubbleGeneratorDropDownItem
    {
        public int Id { get; set; }
        public string Label { get; set; }
    }

    public class BubbleGeneratorFormModel : SyrofenFormModel
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor, so a later switch of current project is not picked up by
        /// this form model.
        /// </summary>
        IDomainDataSet m_dataSet;
        /// <summary>
        /// These ids stay 0, which is the Default option, until the matching handler is called.
        /// </summary>
        int m_currentSizeId;
        int m_currentSpeedId;
        int m_currentColorId;
        IProject m_project;

        List<BubbleGeneratorDropDownItem> m_options = new List<BubbleGeneratorDropDownItem>();
        List<BubbleGeneratorDropDownItem> m_sizeOptions = new List<BubbleGeneratorDropDownItem>();
        List<BubbleGeneratorDropDownItem> m_speedOptions = new List<BubbleGeneratorDropDownItem>();
        List<BubbleGeneratorDropDownItem> m_colorOptions = new List<BubbleGeneratorDropDownItem>();

        #endregion

        #region Constructors

        /// <summary>
        /// The model must be an IDomainApplicationModel whose current project is an IDomainProject,
        /// or the casts throw.
        /// </summary>
        public BubbleGeneratorFormModel(string astringName, IApplicationModel amodel)
            : base(astringName, amodel)
        {
            m_project = ((IDomainApplicationModel)amodel).ProjectManager.CurrentProject;
            m_dataSet = ((IDomainProject)m_project).DomainDataSet;

            InitializeSizeOptions();
            InitializeSpeedOptions();
            InitializeColorOptions();
        }
        #endregion

        #region Properties

        public List<BubbleGeneratorDropDownItem> SizeResultFieldsForBubbles
        {
            get { return m_sizeOptions; }
        }

        public List<BubbleGeneratorDropDownItem> SpeedResultFieldsForBubbles
        {
            get { return m_speedOptions; }
        }

        public List<BubbleGeneratorDropDownItem> ColorResultFieldsForBubbles
        {
            get { return m_colorOptions; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends without clearing, so every further call adds another six entries with ids 0 to
        /// 5. The speed and color methods behave the same way.
        /// </summary>
        public void InitializeSizeOptions()
        {
            m_sizeOptions.Add(new BubbleGeneratorDropDownItem() { Id = 0, Label = TextManager.Current["BubbleGeneratorDropDownDefault"] });
            m_sizeOptions.Add(new BubbleGeneratorDropDownItem() { Id = 1, Label = TextManager.Current["BubbleGeneratorDropDownFlowRate"] });
            m_sizeOptions.Add(new BubbleGeneratorDropDownItem() { Id = 2, Label = TextManager.Current["BubbleGeneratorDropDownVelocity"] });
            m_sizeOptions.Add(new BubbleGeneratorDropDownItem() { Id = 3, Label = TextManager.Current["BubbleGeneratorDropDownDiameter"] });
            m_sizeOptions.Add(new BubbleGeneratorDropDownItem() { Id = 4, Label = TextManager.Current["BubbleGeneratorDropDownConcentration"] });
            m_sizeOptions.Add(new BubbleGeneratorDropDownItem() { Id = 5, Label = TextManager.Current["BubbleGeneratorDropDownWaterAge"] });
        }

        public void InitializeSpeedOptions()
        {
            m_speedOptions.Add(new BubbleGeneratorDropDownItem() { Id = 0, Label = TextManager.Current["BubbleGeneratorDropDownDefault"] });
            m_speedOptions.Add(new BubbleGeneratorDropDownItem() { Id = 1, Label = TextManager.Current["BubbleGeneratorDropDownFlowRate"] });
            m_speedOptions.Add(new BubbleGeneratorDropDownItem() { Id = 2, Label = TextManager.Current["BubbleGeneratorDropDownVelocity"] });
            m_speedOptions.Add(new BubbleGeneratorDropDownItem() { Id = 3, Label = TextManager.Current["BubbleGeneratorDropDownDiameter"] });
            m_speedOptions.Add(new BubbleGeneratorDropDownItem() { Id = 4, Label = TextManager.Current["BubbleGeneratorDropDownConcentration"] });
            m_speedOptions.Add(new BubbleGeneratorDropDownItem() { Id = 5, Label = TextManager.Current["BubbleGeneratorDropDownWaterAge"] });
        }

        public void InitializeColorOptions()
        {
            m_colorOptions.Add(new BubbleGeneratorDropDownItem() { Id = 0, Label = TextManager.Current["BubbleGeneratorDropDownDefault"] });
            m_colorOptions.Add(new BubbleGeneratorDropDownItem() { Id = 1, Label = TextManager.Current["BubbleGeneratorDropDownFlowRate"] });
            m_colorOptions.Add(new BubbleGeneratorDropDownItem() { Id = 2, Label = TextManager.Current["BubbleGeneratorDropDownVelocity"] });
            m_colorOptions.Add(new BubbleGeneratorDropDownItem() { Id = 3, Label = TextManager.Current["BubbleGeneratorDropDownDiameter"] });
            m_colorOptions.Add(new BubbleGeneratorDropDownItem() { Id = 4, Label = TextManager.Current["BubbleGeneratorDropDownConcentration"] });
            m_colorOptions.Add(new BubbleGeneratorDropDownItem() { Id = 5, Label = TextManager.Current["BubbleGeneratorDropDownWaterAge"] });
        }

        /// <summary>
        /// Stores the id with no range check; the value goes unchanged to
        /// BubbleGeneratorJSONCreator.
        /// </summary>
        public void HandleSizeSelectionChanged(int selectedId)
        {
            m_currentSizeId = selectedId;
        }

        public void HandleSpeedSelectionChanged(int selectedId)
        {
            m_currentSpeedId = selectedId;
        }

        public void HandleColorSelectionChanged(int selectedId)
        {
            m_currentColorId = selectedId;
        }

        /// <summary>
        /// Reads the active scenario id from the data set's ScenarioManager and then looks that
        /// scenario up in the project's ScenarioManager.
        /// </summary>
        public int GetCurrentTimeStep()
        {
            int lactivescenarioid = m_dataSet.ScenarioManager.ActiveScenarioID;
            IScenario liscenario = (IScenario)(m_project as IDomainProject).ScenarioManager.Element(lactivescenarioid);
            int timestepvalue = liscenario.ActiveTimeStep;
            return timestepvalue;
        }

        /// <summary>
        /// Only the text after the last dot is removed, and the scenario id follows the name with
        /// no separator. For example, label "Net.v2.wtg" with active scenario 7 gives
        /// "Net.v27-BubbleAnimation". A label with no dot is used whole.
        /// </summary>
        public string GetFileName()
        {
            string lstringbasename = m_project.Label;
            int li = lstringbasename.LastIndexOf('.');
            if (li != -1)
            {
                // Strip the extension.
                lstringbasename = lstringbasename.Substring(0, li);
            }

            StringBuilder lBuilder = new StringBuilder();
            lBuilder.Append(lstringbasename);
            lBuilder.Append(m_dataSet.ScenarioManager.ActiveScenarioID);
            lBuilder.Append("-");
            lBuilder.Append("BubbleAnimation");

            return lBuilder.ToString();
        }

        /// <summary>
        /// Example: project file "C:\m\net", data set id 2, scenario 5 and extension "json" give
        /// "C:\m\net_2_5.json".
        /// </summary>
        public static string GetFileName(IDomainDataSet domainDataSet, int scenarioID, string extension)
        {
            return GetFileName(GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, extension);
        }

        protected static string GetFileName(string filename, int domainDataSetID, int scenarioID, string extension)
        {
            // The invariant culture keeps the numbers free of locale-specific formatting.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}.{3}", filename, domainDataSetID, scenarioID, extension);
        }

        /// <summary>
        /// Takes the file name from the data source connection. For a Sqlite connection it removes
        /// the database extension; other connection types return the name unchanged.
        /// </summary>
        protected static string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            IDataSourceConnection dataSourceConnection = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;
            string filename = (string)dataSourceConnection.GetConnectionProperty(ConnectionProperty.FileName);

            if ((ConnectionType)dataSourceConnection.GetConnectionProperty(ConnectionProperty.ConnectionType) == ConnectionType.Sqlite)
            {
                filename = Syrofen.Domain.ModelingObjects.ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(filename, ConnectionType.Sqlite);
            }
            return filename;
        }

        /// <summary>
        /// Asks the engine named "EpaNetEngine" whether results exist for the active scenario only.
        /// </summary>
        public bool HasResults()
        {
            INumericalEngine numeng = m_dataSet.NumericalEngine("EpaNetEngine");
            int scenarioId = m_dataSet.ScenarioManager.ActiveScenarioID;
            return numeng.ResultDataConnection.HasResults(scenarioId);
        }

        /// <summary>
        /// filePath is passed to Execute, while the extension-free base name from GetFileName goes
        /// to the creator's constructor.
        /// </summary>
        public void GenerateAnimation(string filePath)
        {
            string fileNameWithoutExt;
            fileNameWithoutExt = GetFileName();

            BubbleGeneratorJSONCreator jsonConverter = new BubbleGeneratorJSONCreator(m_dataSet, m_project,
                m_currentSizeId, m_currentSpeedId, m_currentColorId, fileNameWithoutExt);

            jsonConverter.Execute(filePath);
        }

        #endregion
    }
}
