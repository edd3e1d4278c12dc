/*
 * Drives a SWMM engine through an ISwmmPuter in a fixed order of open, start, repeated steps, end
 * and close, keeping the engine's last return code and a Success, Error or Cancelled result.
 * Subclasses hook in through StartProcess, UpdateProcess and FinishProcess, and they can halt the
 * run by overriding ShouldStop or by setting CurrentResult. How often UpdateProcess runs depends
 * on UpdateTypeEnum, using the simulated time that each Step writes back. Every engine call passes
 * its code through CheckOutput, and ShouldStop is consulted before each stage, so an error or a
 * cancel stops the run at the next check.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public abstract class SWMMFacade
    {
        /// <summary>
        /// Simulated time in days, written by the engine through the ref argument of Step; it is -1
        /// before the first step.
        /// </summary>
        protected double _CurrentTimeInDays;
        /// <summary>
        /// The last whole count of minutes, hours or days for which UpdateProcess ran; it is -1
        /// until the first throttled update.
        /// </summary>
        protected double _CurrentOutTime;
        private ISwmmPuter _SwmmPuter;

        protected abstract void StartProcess();
        protected abstract void UpdateProcess();
        protected abstract void FinishProcess();

        public enum UpdateTypeEnum
        {
            AllSteps,
            EveryMinute,
            EveryHour,
            EveryDay
        }

        public enum SWMMEngineResult
        {
            Success = 0,
            Error = 1,
            Cancelled = 2, //not returned by the engine
        }

        public class SwmmEngineArgs : EventArgs
        {
            /// <summary>
            /// Converts the engine's time in days into a TimeSpan for listeners.
            /// </summary>
            public SwmmEngineArgs(double timeInDays, SWMMEngineResult currentResult, int currentErrorCode)
            {
                CurrentTimeSpan = TimeSpan.FromDays(timeInDays);
                Result = currentResult;
                ErrorCode = currentErrorCode;
            }

            public SWMMEngineResult Result { get; private set; }
            public int ErrorCode { get; private set; }
            public TimeSpan CurrentTimeSpan { get; private set; }
        }

        public SWMMFacade(ISwmmPuter swmmPuter)
        {
            _SwmmPuter = swmmPuter;
        }

        /// <summary>
        /// Resets both time trackers so the first step always triggers an update and the loop
        /// condition holds at the start. Close runs in finally even when Open fails or an exception
        /// escapes, so FinishProcess and the engine's Close are called on every path. An exception
        /// sets Error and is passed to FailProccess before the result is returned.
        /// </summary>
        public SWMMEngineResult ComputeSwmmFile(string inpFileName, string rptFileName, string outFileName, UpdateTypeEnum updateType, double durationInDays = Double.NaN)
        {
            _CurrentTimeInDays = -1;
            _CurrentOutTime = -1;
            UpdateType = updateType;
            DurationInDays = durationInDays;
            
            try
            {
                Open(inpFileName, rptFileName, outFileName);
                
                if(!ShouldStop())
                    RunSteps();
            }
            catch (Exception e)
            {
                CurrentResult = SWMMEngineResult.Error;
                FailProccess(e);
            }
            finally
            {
                Close();
            }
            return CurrentResult;
        }

        private void Open(string inpFileName, string rptFileName, string outFileName)
        {
            CheckOutput(_SwmmPuter.Open(inpFileName, rptFileName, outFileName));
        }


        private void RunSteps()
        {
            Start();
            try
            {
                // The loop ends when Step writes 0 back into the time or when ShouldStop becomes
                // true; the initial -1 keeps the first check from ending it.
                while (_CurrentTimeInDays != 0 && !ShouldStop())
                {
                    RunStep();
                }
            }
            finally
            {
                // End runs in finally, so it still runs when UpdateProcess throws, before the
                // outer catch has set Error.
                End();
            }
        }

        private void Start()
        {
            if (!ShouldStop())
            {
                StartProcess();
                CheckOutput(_SwmmPuter.Start(true));
            }
        }

        private void RunStep()
        {
            if (!ShouldStop())
            {
                CheckOutput(_SwmmPuter.Step(ref _CurrentTimeInDays));
                if (ShouldUpdateProcess()) UpdateProcess();
            }
        }

        /// <summary>
        /// With AllSteps, or any value not listed, every step updates.
        /// </summary>
        private bool ShouldUpdateProcess()
        {
            var timeSinceStart = TimeSpan.FromDays(_CurrentTimeInDays);
            switch (UpdateType)
            {
                case UpdateTypeEnum.EveryMinute:
                    return CheckTimeValue(timeSinceStart.TotalMinutes);
                case UpdateTypeEnum.EveryHour:
                    return CheckTimeValue(timeSinceStart.TotalHours);
                case UpdateTypeEnum.EveryDay:
                    return CheckTimeValue(timeSinceStart.TotalDays);
                case UpdateTypeEnum.AllSteps:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Example for EveryHour: steps at 0.01, 0.03 and 0.05 days are 0.24, 0.72 and 1.2 hours,
        /// which floor to 0, 0 and 1, so updates fire on the first and third steps only.
        /// </summary>
        private bool CheckTimeValue(double currentTimeValue)
        {
            double current = Math.Floor(currentTimeValue);
            if (current > _CurrentOutTime)
            {
                _CurrentOutTime = current;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns Int32.MaxValue when no duration was given; otherwise, 0.5 days into a 2-day run
        /// gives 25.
        /// </summary>
        protected int GetPercentCompleted()
        {
            if (Double.IsNaN(DurationInDays))
                return Int32.MaxValue;
            return (int)(100.0 * CurrentTimeInDays / DurationInDays);
        }

        /// <summary>
        /// Throttled modes show the whole count of units reached. AllSteps shows the raw day value
        /// instead, since _CurrentOutTime stays -1 in that mode.
        /// </summary>
        protected virtual string BuildOutputDescription()
        {
            var description = "{0}: {1}";
            switch (UpdateType)
            {
                case UpdateTypeEnum.EveryMinute:
                    return String.Format(description, LocalMinutesString, _CurrentOutTime.ToString("F0"));
                case UpdateTypeEnum.EveryHour:
                    return String.Format(description, LocalHoursString, _CurrentOutTime.ToString("F0"));
                case UpdateTypeEnum.EveryDay:
                    return String.Format(description, LocalDaysString, _CurrentOutTime.ToString("F0"));
                case UpdateTypeEnum.AllSteps:
                default:
                    return String.Format(description, LocalDaysString, _CurrentTimeInDays);
            }
        }

        private string LocalDaysString
        {
            get { return TextManager.Current["SWMMEngine.Calculating.Days"]; }
        }
        private string LocalHoursString
        {
            get { return TextManager.Current["SWMMEngine.Calculating.Hours"]; }
        }
        private string LocalMinutesString
        {
            get { return "Calculating Minute"; }
        }

        /// <summary>
        /// The engine's End is called only after success or cancellation, never after an error.
        /// </summary>
        private void End()
        {
            if (InSuccesfulState || (InCancelState && !InErrorState))
            {
                bool cancelled = InCancelState;
                // A cancelled run stays cancelled when the engine ends it without error.
                if (CheckOutput(_SwmmPuter.End()) && cancelled) CurrentResult = SWMMEngineResult.Cancelled;
            }
        }

        private void Close()
        {
            FinishProcess();
            _SwmmPuter.Close();
        }

        protected virtual void FailProccess(Exception e)
        {
        }

        /// <summary>
        /// Every engine code overwrites both CurrentCode and CurrentResult, so a Cancelled set by a
        /// subclass lasts only until the next engine call; ShouldStop is checked before that call.
        /// </summary>
        private bool CheckOutput(int value)
        {
            CurrentCode = value;
            CurrentResult = (value == 0) ? SWMMEngineResult.Success : SWMMEngineResult.Error;
            return value == 0;
        }

        protected virtual bool ShouldStop()
        {
            return InErrorState || InCancelState;
        }

        private bool InSuccesfulState
        {
            get { return CurrentResult == SWMMEngineResult.Success; }
        }

        private bool InErrorState
        {
            get { return CurrentResult == SWMMEngineResult.Error; }
        }

        private bool InCancelState
        {
            get { return CurrentResult == SWMMEngineResult.Cancelled; }
        }

        protected double CurrentTimeInDays
        {
            get { return _CurrentTimeInDays; }
        }

        protected SWMMEngineResult CurrentResult { get; set; }

        protected double DurationInDays { get; private set; }

        protected int CurrentCode { get; private set; }

        protected UpdateTypeEnum UpdateType { get; private set; }
    }
}
