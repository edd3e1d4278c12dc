/*
 * Bridges a numerical engine's calculation events to the IProcessInProgress progress contract,
 * turning step progress counters into a localized description and a percentage. The constructor
 * subscribes seven handlers to the engine. CalculationStarted raises ProcessStarted, and each
 * step-progress event rewrites ProgressDescription and ProgressValue and then raises
 * ProcessUpdated. CalculationFinished raises ProcessFinished and then unsubscribes every handler,
 * so an instance serves a single run. Cancellation is cooperative: CancelProcess only sets a flag,
 * which becomes e.Cancel on the next progress event.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    public class EnergyCostEngineProcessAdapter : IProcessInProgress, INamable, ILabeled
    {
        #region Fields (8) 

        /// <summary>
        /// Starts empty rather than null, so listeners that read it before the first progress event
        /// get a usable string.
        /// </summary>
        string m_progressDescription = string.Empty;

        private Syrofen.Domain.INumericalEngine m_numericalEngine;

        #region Tank stuff

        /// <summary>
        /// Keeps its previous value when an event has an empty label and zero tank, pump, vspb and
        /// pump station counters.
        /// </summary>
        private int m_progressValue;
        private int m_simulationDuration = 0;
        private int m_simulationStartTime = 0;
        #endregion

        /// <summary>
        /// Set by CancelProcess and never cleared, so after a cancel every later progress event is
        /// answered with Cancel = true.
        /// </summary>
        private bool m_isCanceled = false;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Subscribes right away, so the adapter has to exist before the engine starts; events
        /// raised before this point are not seen.
        /// </summary>
        public EnergyCostEngineProcessAdapter(Syrofen.Domain.INumericalEngine numericalEngine)
        {
            m_numericalEngine = numericalEngine;
            InitializeEvents();
        }

        #endregion Constructors 

        #region Events (4) 

        void EnergyCostEngine_CalculationStarted(object sender, EventArgs e)
        {
            OnProcessStarted();
        }

        /// <summary>
        /// ProcessFinished listeners run before unsubscription, so they still see the final
        /// description and value; after DisposeEvents no further engine events reach this adapter.
        /// </summary>
        void EnergyCostEngine_CalculationFinished(object sender, EventArgs e)
        {
            OnProcessFinished();
            DisposeEvents();
        }

        void EnergyCostEngine_CalculationStepStarted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Expects EnergyCostCalculationStepProgressEventArgs; any other args type makes these
        /// casts throw InvalidCastException.
        /// </summary>
        void EnergyCostEngine_CalculationStepProgress(object sender, Syrofen.Domain.CalculationStepProgressEventArgs e)
        {
            int tankProgress = ((EnergyCostCalculationStepProgressEventArgs)e).TankProgress;
            int vspbProgress = ((EnergyCostCalculationStepProgressEventArgs)e).VspbProgress;
            int pumpProgress = ((EnergyCostCalculationStepProgressEventArgs)e).PumpProgress;
            int pumpStationProgress = ((EnergyCostCalculationStepProgressEventArgs)e).PumpStationProgress;
            int turbineProgress = ((EnergyCostCalculationStepProgressEventArgs)e).TurbineProgress;

            int totalPumps = ((EnergyCostCalculationStepProgressEventArgs)e).TotalPumps;
            int totalVspbs = ((EnergyCostCalculationStepProgressEventArgs)e).TotalVspbs;
            int totalTanks = ((EnergyCostCalculationStepProgressEventArgs)e).TotalTanks;
            int totalPumpStations = ((EnergyCostCalculationStepProgressEventArgs)e).TotalPumpStations;
            int totalTurbines = ((EnergyCostCalculationStepProgressEventArgs)e).TotalTurbines;


            // Cancellation is checked first. The description switches to the canceling text and
            // Cancel is set on the args object, which the raising engine can read after the
            // handler returns. The counters are ignored in this case.
            if (IsCanceled)
            {
                ProgressDescription = TextManager.Current["energycosts.cancelingenginesimulation"];
                e.Cancel = true;
            }
            else
            {
                // An empty label means a counting update. The first category with a positive
                // counter wins, checked in the order tank, pump, vspb, pump station, so each event
                // reports only one category.
                if (e.Label == string.Empty)
                {
                    if (tankProgress > 0)
                    {
                        ProgressDescription = TextManager.Current["energycosts.tankprogressmsg", tankProgress.ToString(), totalTanks.ToString()];
                        // Example: 3 of 12 tanks gives 3 / 12.0 * 100 = 25. Convert.ToInt32 rounds
                        // ties to even, so 1 of 8 (12.5) gives 12. The double cast prevents
                        // integer division, which would give 0 for any partial count. A zero total
                        // with a positive counter produces infinity, which Convert.ToInt32 rejects
                        // with OverflowException.
                        ProgressValue = System.Convert.ToInt32(tankProgress / (double)totalTanks * 100);
                    }
                    else if (pumpProgress > 0)
                    {
                        ProgressDescription = TextManager.Current["energycosts.pumpprogressmsg", pumpProgress.ToString(), totalPumps.ToString()];
                        ProgressValue = System.Convert.ToInt32(pumpProgress / (double)totalPumps * 100);
                    }
                    else if (vspbProgress > 0)
                    {
                        ProgressDescription = TextManager.Current["energycosts.vspbprogressmsg", vspbProgress.ToString(), totalVspbs.ToString()];
                        ProgressValue = System.Convert.ToInt32(vspbProgress / (double)totalVspbs * 100);
                    }
                    else if (pumpStationProgress > 0)
                    {
                        ProgressDescription = TextManager.Current["energycosts.pumpprogressmsg", pumpStationProgress.ToString(), totalPumpStations.ToString()];
                        ProgressValue = System.Convert.ToInt32(pumpStationProgress / (double)totalPumpStations * 100);
                    }
                }
                else
                {
                    // A null label also lands here, because null is not equal to string.Empty, so
                    // the description becomes null. Any labelled update forces the value to 100.
                    ProgressDescription = e.Label;
                    ProgressValue = 100;
                }
            }

            // Raised on every path, including cancel and the case where no counter matched, so
            // listeners should re-read both properties each time.
            OnProcessUpdated();
        }

        void EnergyCostEngine_CalculationStepFinished(object sender, EventArgs e)
        {
        }

        void EnergyCostEngine_ScenarioCalculationStarted(object sender, EventArgs e)
        {
        }

        void EnergyCostEngine_ScenarioCalculationFinished(object sender, EventArgs e)
        {
        }

        #endregion Events 

        #region Delegates and Events (4) 

        #region Events (4) 

        // Event: ProcessFailed (type: Syrofen.Support.User.ExceptionEventHandler)
        public event ExceptionEventHandler ProcessFailed;

        // Event: ProcessUpdated (type: System.EventHandler)
        public event EventHandler ProcessUpdated;

        // Event: ProcessFinished (type: System.EventHandler)
        public event EventHandler ProcessFinished;

        // Event: ProcessStarted (type: System.EventHandler)
        public event EventHandler ProcessStarted;

        #endregion Events 

        #endregion Delegates and Events 

        #region Properties (7) 

        public bool AllowCancel
        {
            // Always reports true; the cancel itself only goes through CancelProcess.
            get { return true; }
        }


        public int ProgressValue
        {
            get { return m_progressValue; }
            set { m_progressValue = value; }
        }


        public string ProgressDescription
        {
            get { return m_progressDescription; }
            set { m_progressDescription = value; }
        }


        public string Name
        {
            // Name and Label return the same localized text.
            get { return TextManager.Current["idaho.info.CalculationProgress"]; }
        }

        public string Label
        {
            get { return TextManager.Current["idaho.info.CalculationProgress"]; }
        }

        #endregion Properties 

        #region Properties (7) 

        private Syrofen.Domain.INumericalEngine EnergyCostEngine
        {
            get { return m_numericalEngine; }
        }

        private int SimulationDuration
        {
            get { return m_simulationDuration; }
            set { m_simulationDuration = value; }
        }


        private int SimulationStartTime
        {
            get { return m_simulationStartTime; }
            set { m_simulationStartTime = value; }
        }

        private bool IsCanceled
        {
            get { return m_isCanceled; }
            set { m_isCanceled = value; }
        }

        #endregion Properties 

        #region Methods (18) 

        // Public Methods (1) 

        public void CancelProcess(object sender, EventArgs e)
        {
            // The EventHandler-shaped signature lets this be attached directly to an event. It
            // takes effect at the engine's next step-progress event, not immediately.
            IsCanceled = true;
        }

        // Private Methods (16) 

        #region Event Manager (6) 

        private void InitializeEvents()
        {
            // Seven handlers are attached; DisposeEvents must detach the same set, or the engine
            // keeps a reference to this adapter.
            this.EnergyCostEngine.CalculationStarted +=new EventHandler(EnergyCostEngine_CalculationStarted);
            this.EnergyCostEngine.CalculationFinished += new EventHandler(EnergyCostEngine_CalculationFinished);
            this.EnergyCostEngine.CalculationStepStarted += new EventHandler(EnergyCostEngine_CalculationStepStarted);
            this.EnergyCostEngine.CalculationStepProgress += new CalculationStepProgressEventHandler(EnergyCostEngine_CalculationStepProgress);
            this.EnergyCostEngine.CalculationStepFinished += new EventHandler(EnergyCostEngine_CalculationStepFinished);
            this.EnergyCostEngine.ScenarioCalculationStarted += new EventHandler(EnergyCostEngine_ScenarioCalculationStarted);
            this.EnergyCostEngine.ScenarioCalculationFinished += new EventHandler(EnergyCostEngine_ScenarioCalculationFinished);
        }

        private void DisposeEvents()
        {
            // Removing with fresh delegate instances works because delegates compare equal when
            // both target and method match, so each -= removes the handler added in
            // InitializeEvents.
            this.EnergyCostEngine.CalculationStarted -= new EventHandler(EnergyCostEngine_CalculationStarted);
            this.EnergyCostEngine.CalculationFinished -= new EventHandler(EnergyCostEngine_CalculationFinished);
            this.EnergyCostEngine.CalculationStepStarted -= new EventHandler(EnergyCostEngine_CalculationStepStarted);
            this.EnergyCostEngine.CalculationStepProgress -= new CalculationStepProgressEventHandler(EnergyCostEngine_CalculationStepProgress);
            this.EnergyCostEngine.CalculationStepFinished -= new EventHandler(EnergyCostEngine_CalculationStepFinished);
            this.EnergyCostEngine.ScenarioCalculationStarted -= new EventHandler(EnergyCostEngine_ScenarioCalculationStarted);
            this.EnergyCostEngine.ScenarioCalculationFinished -= new EventHandler(EnergyCostEngine_ScenarioCalculationFinished);
        }

        private void OnProcessStarted()
        {
            // Skips raising when there are no subscribers, since invoking a null event field
            // throws NullReferenceException.
            if (ProcessStarted != null)
            {
                ProcessStarted(this, EventArgs.Empty);
            }
        }

        private void OnProcessFinished()
        {
            if (ProcessFinished != null)
            {
                ProcessFinished(this, EventArgs.Empty);
            }
        }

        private void OnProcessFailed()
        {
            if (ProcessFailed != null)
            {
                // Listeners receive null instead of an args object, so their handlers must not
                // dereference it.
                ProcessFailed(this, null);
            }
        }

        private void OnProcessUpdated()
        {
            if (ProcessUpdated != null)
            {
                ProcessUpdated(this, EventArgs.Empty);
            }
        }

        #endregion







        #endregion Methods 
    }
}
