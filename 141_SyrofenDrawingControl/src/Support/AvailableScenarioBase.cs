/*
 * Presents a scenario's id, label and tooltip for display, but only while the injected delegate
 * reports an open project; otherwise it returns 0 or empty strings. Subclasses supply the tooltip
 * text and reach the scenario's manager, domain data set and numeric presentation manager through
 * protected properties.
 */
using System;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.Drawing.Control.Support
{
    public delegate bool IsProjectOpenDelegate();
    public abstract class AvailableScenarioBase : IAvailableScenario, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public AvailableScenarioBase(IScenario scenario, NumericPresentationManager npm, IsProjectOpenDelegate projectOpenDelegate)
        {
            Scenario = scenario;
            NumericPresentationManager = npm;
            ProjectOpenDelegate = projectOpenDelegate;
        }
        /// <summary>
        /// The null check covers the case where no handler has subscribed, when the event field is
        /// null.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return Scenario.Manager.DomainDataSet;
            }
        }
        protected IScenarioManager ScenarioManager
        {
            // The `as` cast yields null rather than throwing when the scenario's manager does not
            // implement IScenarioManager.
            get { return Scenario.Manager as IScenarioManager; } 
        }
        protected NumericPresentationManager NumericPresentationManager
        {
            get;
            private set;
        }
        protected IsProjectOpenDelegate ProjectOpenDelegate
        {
            get;
            private set;
        }
        protected IScenario Scenario
        {
            get;
            private set;
        }

        protected abstract String GenerateScenarioTooltip();

        public int Id
        {
            get 
            {
                // The delegate is called on every read, so it must not be null, and the result
                // follows the current project state.
                if (ProjectOpenDelegate())
                    return Scenario.Id;

                return 0;
            }
        }
        public string Label
        {
            get 
            {
                if (ProjectOpenDelegate())
                    return Scenario.Label;

                return string.Empty;
            }
        }
        public string Tooltip
        {
            get 
            {
                // The tooltip is rebuilt by the subclass on each read, and only while a project is
                // open.
                if (ProjectOpenDelegate())
                    return GenerateScenarioTooltip();

                return string.Empty;
            }
        }
    }
}
