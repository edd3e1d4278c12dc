/*
 * Turns each kind of scenario change into a ScenarioChangedEventArgs and hands it to one private
 * method that raises the before, during and after events in that order. The public methods differ
 * only in what they put in the arguments: a previous scenario id, one alternative wrapped in a
 * one-item list, a caller's list of alternatives, or a time step identifier.
 * MultipleViewOptionChanged stands apart and goes straight to its listeners.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Tells its listeners of scenario changes. Each change is raised in three steps, in the order
    /// the events are declared: before, during and after.
    /// </summary>
    public class ScenarioEventChannel : IScenarioEventChannel
    {
        public event BeforeScenarioChangedEventHandler BeforeScenarioChanged;
        public event ScenarioManagerChangeHandler ScenarioChanged;
        public event AfterScenarioChangedEventHandler AfterScenarioChanged;
        public event GenericOneParameterEventHandler<bool> MultipleViewOptionChanged;

        public void NotifyScenarioChanged(object asender, ScenarioChangeType atype, int aintScenarioId)
        {
            NotifyScenarioChanged(asender, new ScenarioChangedEventArgs(atype, aintScenarioId));
        }

        /// <summary>
        /// Only this overload sets PreviousScenarioId; the others leave it at 0.
        /// </summary>
        public void NotifyScenarioChanged(object asender, ScenarioChangeType atype, int aintScenarioId, int aintPreviousScenarioId)
        {
            ScenarioChangedEventArgs args = new ScenarioChangedEventArgs(atype, aintScenarioId);
            args.PreviousScenarioId = aintPreviousScenarioId;
            NotifyScenarioChanged(asender, args);
        }

        public void NotifyAlternativeAdded(object asender, int aintScenarioId, int aintAlternativeId, int aintAlternativeTypeId)
        {
            NotifyAlternativesChanged(asender, ScenarioChangeType.AlternativeAdded, aintScenarioId, aintAlternativeId, aintAlternativeTypeId);
        }

        /// <summary>
        /// Uses the AlternativesChanged kind, the same one as the list overload, so listeners get a
        /// list of identifiers either way.
        /// </summary>
        public void NotifyAlternativeChanged(object asender, int aintScenarioId, int aintAlternativeId, int aintAlternativeTypeId)
        {
            NotifyAlternativesChanged(asender, ScenarioChangeType.AlternativesChanged, aintScenarioId, aintAlternativeId, aintAlternativeTypeId);
        }

        /// <summary>
        /// The list holds the ElementIdentifiers of the alternatives that changed.
        /// </summary>
        public void NotifyAlternativesChanged(object asender, int aintScenarioId, IList ailistAlternativeIdentifiers)
        {
            ScenarioChangedEventArgs args = new ScenarioChangedEventArgs(ScenarioChangeType.AlternativesChanged, aintScenarioId);
            args.AlternativeIdentiers = ailistAlternativeIdentifiers;
            NotifyScenarioChanged(asender, args);
        }

        public void NotifyCalculationOptionsChanged(object asender, int aintScenarioId)
        {
            NotifyScenarioChanged(asender, ScenarioChangeType.CalculationOptionsChanged, aintScenarioId);
        }

        public void NotifyTimeStepChanged(object asender, int aintScenarioId, int aintTimeStep)
        {
            // Passes -1 for both bounds and the time step itself as the adjusted index; step 5
            // becomes TimeStepIdentifier(5, 5, -1, -1) through the constructor's order of step,
            // adjusted index, minimum, maximum.
            NotifyTimeStepChanged(asender, aintScenarioId, aintTimeStep, -1, -1, aintTimeStep);
        }

        public void NotifyTimeStepChanged(object asender, int aintScenarioId, int aintTimeStep, int aintMinimum, int aintMaximum, int aintAdjustedIndex)
        {
            NotifyTimeChanged(asender, ScenarioChangeType.TimeStepChanged, aintScenarioId, aintTimeStep, aintMinimum, aintMaximum, aintAdjustedIndex);
        }

        public void NotifyTimeIncrementChanged(object asender, int aintScenarioId, int aintTimeStep, int aintMinimum, int aintMaximum, int aintAdjustedIndex)
        {
            NotifyTimeChanged(asender, ScenarioChangeType.TimeIncrementChanged, aintScenarioId, aintTimeStep, aintMinimum, aintMaximum, aintAdjustedIndex);
        }

        /// <summary>
        /// No sender or args: listeners get only the flag.
        /// </summary>
        public void NotifyMultipleViewOptionChanged(bool aboolApplyToCurrentViewOnly)
        {
            if (MultipleViewOptionChanged != null)
            {
                MultipleViewOptionChanged(aboolApplyToCurrentViewOnly);
            }
        }

        private void NotifyAlternativesChanged(object asender, ScenarioChangeType atype, int aintScenarioId, int aintAlternativeId, int aintAlternativeTypeId)
        {
            ScenarioChangedEventArgs args = new ScenarioChangedEventArgs(atype, aintScenarioId);
            // The identifier takes the type id first, then the alternative id; alternative 12 of
            // type 3 becomes ElementIdentifier(3, 12).
            args.AlternativeIdentiers = new ArrayList(new object[] { new ElementIdentifier(aintAlternativeTypeId, aintAlternativeId) });
            NotifyScenarioChanged(asender, args);
        }

        private void NotifyTimeChanged(object asender, ScenarioChangeType atype, int aintScenarioId, int aintTimeStep, int aintMinimum, int aintMaximum, int aintAdjustedIndex)
        {
            ScenarioChangedEventArgs args = new ScenarioChangedEventArgs(atype, aintScenarioId);
            // The constructor's order differs from this method's: the adjusted index comes second,
            // before the minimum and maximum.
            args.TimeStepIdentifier = new TimeStepIdentifier(aintTimeStep, aintAdjustedIndex, aintMinimum, aintMaximum);
            NotifyScenarioChanged(asender, args);
        }

        /// <summary>
        /// Each step checks its own event for listeners, so one without listeners is skipped
        /// without stopping the others. The before and after events get fresh args with only the
        /// kind and scenario id; the previous id, time step and alternatives reach only
        /// ScenarioChanged listeners.
        /// </summary>
        private void NotifyScenarioChanged(object asender, ScenarioChangedEventArgs aargs)
        {
            if (BeforeScenarioChanged != null)
            {
                BeforeScenarioChanged(asender, new BeforeScenarioChangedEventArgs(aargs.ScenarioChangeType, aargs.ScenarioId));
            }
            if (ScenarioChanged != null)
            {
                ScenarioChanged(asender, aargs);
            }
            if (AfterScenarioChanged != null)
            {
                AfterScenarioChanged(asender, new AfterScenarioChangedEventArgs(aargs.ScenarioChangeType, aargs.ScenarioId));
            }
        }
    }
}
