/*
 * Holds a statistics array, a display unit and a formatter name for a statistics editor form, plus
 * whether standard deviation is shown. On first access it builds an element editor model over
 * these values, using the current project's numeric presentation manager. Dispose releases that
 * model.
 */
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Library;

namespace Syrofen.Framework.Application;

public class StatisticsEditorFormModel : SyrofenFormModel
{
    private double[] m_doubleStatistics;
    private StatisticsElementEditorModel m_editorModelStatistics;
    private Unit m_displayUnit;
    private string m_stringFormatterName;

    /// <summary>
    /// Shows standard deviation by default.
    /// </summary>
    public StatisticsEditorFormModel(IApplicationModel aapplicationModel, double[] statistics, Unit displayUnit, string formatterName)
        : this(aapplicationModel, statistics, displayUnit, formatterName, true)
    {
    }

    public StatisticsEditorFormModel(IApplicationModel aapplicationModel, double[] statistics, Unit displayUnit, string formatterName, bool showStandardDeviation)
        : base("StatisticsEditorFormModel", aapplicationModel)
    {
        // Keeps the array reference the caller passed in, so later changes by the caller show
        // through Statistics.
        m_doubleStatistics = statistics;
        m_displayUnit = displayUnit;
        m_stringFormatterName = formatterName;
        ShowStandardDeviation = showStandardDeviation;
    }

    /// <summary>
    /// The model is nulled after disposal, so a later access to StatisticsElementEditorModel builds
    /// a new one.
    /// </summary>
    public override void Dispose()
    {
        if (m_editorModelStatistics != null)
        {
            m_editorModelStatistics.Dispose();
        }
        m_editorModelStatistics = null;

        base.Dispose();
    }

    public StatisticsElementEditorModel StatisticsElementEditorModel
    {
        get
        {
            // Built on first access rather than in the constructor, and it takes whichever project
            // is current at that moment.
            if (m_editorModelStatistics == null)
            {
                m_editorModelStatistics = new StatisticsElementEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, new StatisticsElement(Statistics), FormatterName, DisplayUnit);
            }

            return m_editorModelStatistics;
        }
    }


    public double[] Statistics
    {
        get { return m_doubleStatistics; }
    }

    public Unit DisplayUnit
    {
        get { return m_displayUnit; }
    }

    public string DisplayUnitLabel
    {
        get { return DisplayUnit.Label; }
    }

    public string FormatterName
    {
        get { return m_stringFormatterName; }
    }

    public bool ShowStandardDeviation { get; private set; }
}
