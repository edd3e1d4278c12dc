/*
 * Form model for the statistics editor of a single element. It holds the element and the feature
 * manager given at construction and lazily builds one StatisticsSingleElementEditorModel from them
 * and the current project. For each stats selection it is asked to show, it makes a new
 * StatisticsSingleElementResultFormModel. The editor model takes the project's numeric
 * presentation manager and domain data set on first access and keeps them. DomainDataSet and
 * OwnerWindow, by contrast, are looked up anew on every read.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.StormSewerProduct.Application.Components.Statistics
{
    public class StatisticsSingleElementEditorFormModel : SyrofenFormModel
    {
        #region Fields

            /// <summary>
            /// Set once in the constructor. It is passed both to the editor model and to every
            /// result form model made here.
            /// </summary>
            private StatisticsSingleElement m_currentElement;
            private IFeatureManager m_featureManager;
            private StatisticsSingleElementEditorModel m_editorModelSingleStatistics = null;

        #endregion

        #region Constructor

            public StatisticsSingleElementEditorFormModel(IApplicationModel applicationModel, StatisticsSingleElement currentElement, IFeatureManager featureManager)
                : base("StatisticsSingleElementEditorFormModel", applicationModel)
            {
                m_currentElement = currentElement;
                m_featureManager = featureManager;
            }

        #endregion

        #region Methods

            public StatisticsSingleElementResultFormModel NewStatisticsSingleElementResultFormModel(StatsSelection statsSelect, string label)
            {
                // A new result form model is made per call. Each one gets the same current
                // element, along with the caller's selection and label.
                return new StatisticsSingleElementResultFormModel(ApplicationModel, statsSelect, label,m_currentElement);
            }

        #endregion

        #region Properties

            public StatisticsSingleElement CurrentElement
            {
                get { return m_currentElement; }
            }

            public IFeatureManager FeatureManager
            {
                get { return m_featureManager; }
            }

            public StatisticsSingleElementEditorModel SingleElementEditorModel
            {
                get
                {
                    if (m_editorModelSingleStatistics == null)
                    {
                        // Built once, so the project, data set and presentation manager captured
                        // here stay in use even if the current project changes later. The current
                        // project must be an IDomainProject, or the cast throws.
                        m_editorModelSingleStatistics = new StatisticsSingleElementEditorModel(
                            DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                            CurrentElement,
                            ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
                            DomainApplicationModel.ProjectManager.CurrentProject,
                            FeatureManager,
                            ApplicationModel);
                    }

                    return m_editorModelSingleStatistics;
                }
            }

            public IDomainDataSet DomainDataSet
            {
                // Not cached, unlike the editor model, so it reflects whichever project is current
                // at the moment of the read.
                get { return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
            }

            public object OwnerWindow
            {
                get { return ApplicationModel.UserInterface.OwnerWindow; }
            }

        #endregion
    }
}
