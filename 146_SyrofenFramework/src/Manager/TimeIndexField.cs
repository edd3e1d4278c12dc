/*
 * Gives the simulation time, in seconds, of the time step each calculation notification refers to,
 * as a real-valued field stored in seconds. GetValue resolves the notification's scenario through
 * the open domain project and opens that scenario's result connection if needed. It loads the time
 * steps into a cache that stays until another scenario is asked for or Reset clears it.
 * InitializeTimeSteps fills that cache and is virtual, and TimeSteps lets subclasses read or
 * replace the cache. GetDoubleValue wraps GetValue for numeric callers and turns any non-double
 * into NaN.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Manager
{
    public class TimeIndexField : IField, IUnitizedField, IAttributeDefinition
    {
        private UserNotificationManager m_managerUserNotification;

        /// <summary>
        /// Only stored and returned by WorkingUnitIndex. It holds the enum's default value until a
        /// caller sets it.
        /// </summary>
        private Syrofen.Support.Units.UnitConversionManager.UnitIndex m_workingUnit;

        public TimeIndexField(UserNotificationManager amanagerUserNotification)
        {
            m_managerUserNotification = amanagerUserNotification;
        }

        /// <summary>
        /// Clears the cached time step values.  Call this 
        /// method before modifying the underlying time steps
        /// to refresh the cache.
        /// </summary>
        public void Reset()
        {
            m_doubleTimeSteps = null;
        }

        /// <summary>
        /// Returns null unless four conditions hold: a project is open, the notification's scenario
        /// id is above 0, results exist for that scenario, and its TimeStepIndex lies in 0 to
        /// TimeSteps.Length-1. With 10 cached steps, an index of 10 or -1 yields null.
        /// </summary>
        public object GetValue(int id)
        {
            if (UserNotificationManager.Project != null && UserNotificationManager.Project.IsOpen)
            {

                // id is a list position with no range check. The notification must be an
                // ICalculationUserNotification, or the cast throws.
                ICalculationUserNotification notification = (ICalculationUserNotification)UserNotificationManager.Elements()[id];

                if (notification.ScenarioId > 0)
                {
                    IDomainProject domainProject = (IDomainProject)UserNotificationManager.Project;
                    IScenario scenario = (IScenario)domainProject.DomainDataSet.ScenarioManager.Element(notification.ScenarioId);
                    // The connection comes from the scenario's active numerical engine for the
                    // given record type name, so a different active engine means the steps are
                    // read from a different connection.
                    IResultDataConnection rdc = domainProject.DomainDataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord")).ResultDataConnection;
                    
                    if (rdc.HasResults(scenario.Id))
                    {
                        //create an double array to cache the dates values only if we're accessing it and its not set.
                        if (!rdc.IsActive(scenario.Id))
                        {
                            // The connection is opened only when it is not already active, and it
                            // stays open after this call.
                            rdc.Open(scenario.Id);
                        }
                        // The cached steps belong to the scenario that last filled them; a call
                        // for another scenario reloads them.
                        if (m_doubleTimeSteps == null || m_timeStepsScenarioId != scenario.Id)
                        {
                            InitializeTimeSteps(rdc, scenario.Id);
                            m_timeStepsScenarioId = scenario.Id;
                        }

                        // An override of InitializeTimeSteps may leave TimeSteps null, so the
                        // bounds test also guards against that.
                        if (TimeSteps != null && notification.TimeStepIndex > -1 && notification.TimeStepIndex < TimeSteps.Length)
                        {
                            return TimeSteps[notification.TimeStepIndex];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Overrides must fill the cache through the TimeSteps setter, because m_doubleTimeSteps is
        /// private and GetValue reads TimeSteps.
        /// </summary>
        protected virtual void InitializeTimeSteps(IResultDataConnection rdc, int scenarioID)
        {
            bool useHydrologicTimeSteps = false;
            bool useHydraulicTimeSteps = false;
            if (rdc is ITranslatingTimeStepsResultDataConnection)
            {
                // for the purposes of determining the final index, the last time step for the simulation 
                // is what we want.
                useHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)rdc).UseHydrologicTimeSteps;
                useHydraulicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)rdc).UseReportingHydraulicTimeSteps;

                ((ITranslatingTimeStepsResultDataConnection)rdc).UseHydrologicTimeSteps = false;
                ((ITranslatingTimeStepsResultDataConnection)rdc).UseReportingHydraulicTimeSteps = false;
            }

            m_doubleTimeSteps = rdc.TimeStepsInSeconds(scenarioID);
            
            // Both flags are set back afterwards, so the connection keeps the translation settings
            // its other users set.
            if (rdc is ITranslatingTimeStepsResultDataConnection)
            {
                ((ITranslatingTimeStepsResultDataConnection)rdc).UseHydrologicTimeSteps = useHydrologicTimeSteps;
                ((ITranslatingTimeStepsResultDataConnection)rdc).UseReportingHydraulicTimeSteps = useHydraulicTimeSteps;
            }
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            System.Collections.IDictionary dictionaryReturn = new System.Collections.Hashtable(ids.Count);
            for (int intCounter = 0; intCounter < ids.Count; intCounter++)
            {
                dictionaryReturn[ids[intCounter]] = GetValue(ids[intCounter]);
            }
            return dictionaryReturn;
        }

        /// <summary>
        /// Keys are positions 0 to Count-1. The value is null for each notification that GetValue
        /// cannot resolve.
        /// </summary>
        public System.Collections.IDictionary GetValues()
        {
            System.Collections.IDictionary dictionaryReturn = new System.Collections.Hashtable(UserNotificationManager.Count);
            for (int intCounter = 0; intCounter < UserNotificationManager.Count; intCounter++)
            {
                dictionaryReturn[intCounter] = GetValue(intCounter);
            }
            return dictionaryReturn;
        }

        public string Name
        {
            get { return "TimeStepIndex"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name + "Label"];
            }
            set
            {

            }
        }

        /// <summary>
        /// Empty here, while the IAttributeDefinition view below reports the category_general text.
        /// </summary>
        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        string IAttributeDefinition.Category
        {
            get
            {
                return TextManager.Current["category_general"];
            }
            set
            {

            }
        }

        public object DefaultValue
        {
            get { return (double)0; }
        }

        string IAttributeDefinition.Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        public System.Type Type
        {
            get { return typeof(double); }
        }

        /// <summary>
        /// The lowercased name of the Time_Extended formatter member, used as a category string
        /// rather than as a translated text.
        /// </summary>
        public string TypeCategory
        {
            get { return Syrofen.Framework.Support.StandardNumericFormatters.Time_Extended.ToString().ToLowerInvariant(); }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.Seconds; }
        }

        public Syrofen.Framework.Support.IChoiceValidater Validater
        {
            get { return null; }
        }

        string ILabeled.Label
        {
            get
            {
                return TextManager.Current[this.Name];
            }
        }

        protected UserNotificationManager UserNotificationManager
        {
            get { return m_managerUserNotification; }
        }

        private double[] m_doubleTimeSteps;

        private int m_timeStepsScenarioId;

        /// <summary>
        /// Protected so subclasses can read or replace the cache. Setting it does not update
        /// m_timeStepsScenarioId.
        /// </summary>
        protected double[] TimeSteps
        {
            get { return m_doubleTimeSteps; }
            set { m_doubleTimeSteps = value; }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return m_workingUnit;
            }
            set
            {
                m_workingUnit = value;
            }
        }

        /// <summary>
        /// Always the unit index of seconds, the unit that TimeStepsInSeconds returns.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.Current.UnitIndexFor(Unit.Seconds);
            }
        }

        /// <summary>
        /// Any result that is not a double becomes double.NaN, such as the null GetValue returns
        /// when no results exist. A cached step of 3600 comes back as 3600.0.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            object objectValue = GetValue(id);

            if (objectValue is double)
            {
                return (double)objectValue;
            }
            else
            {
                return double.NaN;
            }
        }
    }
}
