/*
 * Exercises shared engine support. An EngineValidater subclass gathers an error and a warning and
 * hands them to ProcessUserNotifications. GenericNumericalEngineInput lists only the active
 * elements of a sewer model for a scenario. IdahoPattern turns pattern points into multipliers by
 * time, stepped or interpolated, scaled by weekday. In the validation test the final exception
 * carries a single warning, so notices from earlier validators on the same input do not reach it.
 */
using System;
using Syrofen.Domain;
using Syrofen.NetworkBuilder.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Support.Tests
{
    public class EngineSupportTests
    {
        /// <summary>
        /// An engine's validator as the engines write them: checks on one pipe, then the gathered
        /// notifications are handed on.
        /// </summary>
        private sealed class PipeValidater : EngineValidater
        {
            public PipeValidater(INumericalEngineInput input) : base(input) { }

            public void Validate(int pipeID, double diameter, bool diversionIgnored, bool postCalculation)
            {
                // A diameter of 0 fails the greater-than-zero check and adds an Error for the
                // pipe.
                ValidateGreaterThanZero(diameter, pipeID, MessageKeys.CSDLocalPipeDiameterZero, 20267);
                if (diversionIgnored)
                    ValidationWarning(pipeID, MessageKeys.SewerCADDiversionIgnored, 907);
                // Before the run, any Error throws EngineFatalErrorException and warnings alone
                // pass. After the run, warnings throw EngineWarningsException, as the test shows.
                ProcessUserNotifications(postCalculation);
            }
        }

        [Fact]
        public void ValidationGathersAnErrorAndAWarningAndStopsTheRun()
        {
            // No data set is needed. The error source set here is stamped on each notification as
            // SourceKey.
            GenericNumericalEngineInput input = new GenericNumericalEngineInput(null, false);
            input.SetErrorSource("PipeValidation");

            EngineFatalErrorException fatal = Assert.Throws<EngineFatalErrorException>(() => new PipeValidater(input).Validate(12, 0.0, true, false));
            Assert.Equal(2, fatal.UserNotifications.Length);
            // The error comes first because the diameter check runs before the warning is added.
            Assert.Equal(NotificationLevel.Error, fatal.UserNotifications[0].Level);
            Assert.Equal("CSDLocalPipeDiameterZero", fatal.UserNotifications[0].MessageKey);
            Assert.Equal(NotificationLevel.Warning, fatal.UserNotifications[1].Level);
            Assert.Equal(12, fatal.UserNotifications[1].ElementId);
            Assert.Equal("PipeValidation", fatal.UserNotifications[1].SourceKey);

            // Warnings alone pass before the run and are raised after it.
            new PipeValidater(input).Validate(12, 0.3, true, false);
            EngineWarningsException warnings = Assert.Throws<EngineWarningsException>(() => new PipeValidater(input).Validate(12, 0.3, true, true));
            Assert.Single(warnings.UserNotifications);
        }

        [Fact]
        public void EngineInputListsOnlyActiveElementsAndKnowsTheirTypes()
        {
            using (SewerModel model = new SewerModel())
            {
                // AddNode returns the new element's ID; its bool argument sets whether the element
                // is active.
                int active = model.AddNode(DomainElementType.ManholeElementManager, true);
                int inactive = model.AddNode(DomainElementType.ManholeElementManager, false);
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, true);

                using (GenericNumericalEngineInput input = new GenericNumericalEngineInput(model.DataSet))
                {
                    input.SetActiveScenario(model.DataSet.ScenarioManager.ActiveScenarioID, new int[0]);

                    HmIDCollection manholes = input.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.ManholeElementManager);
                    Assert.Equal(new[] { active }, manholes.ToArray());
                    // Asking again for the same type returns the very same collection instance.
                    Assert.Same(manholes, input.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.ManholeElementManager));
                    // The count by type name also leaves out the inactive manhole.
                    Assert.Equal(1, input.GetDomainElementCount("Manhole"));

                    Assert.True(input.IsValidElementID(ModelingElementType.DomainElement, active));
                    Assert.False(input.IsValidElementID(ModelingElementType.DomainElement, inactive));
                    Assert.False(input.SlowIsActiveElement(inactive, "Manhole"));
                    Assert.Equal((int)DomainElementType.OutfallElementManager, input.GetDomainElementTypeID(outfall));
                    Assert.Equal((int)DomainElementType.ManholeElementManager, input.GetElementType(active));
                }
                // Disposing the input leaves no bulk operation open on the data set.
                Assert.Equal(BulkOperationType.None, ((IDomainDataSetBulkOperations)model.DataSet).CurrentBulkOperationState);
            }
        }

        [Fact]
        public void PatternRepeatsSteppedOrInterpolatedAndTakesItsDayMultiplier()
        {
            // Base date Sunday 2024-01-07, analysis starting at 06:00, the pattern at midnight.
            IdahoPattern stepped = new IdahoPattern(true, 6 * 3600, 0, new DateTime(2024, 1, 7));
            stepped.AddPoint(0, 1.0);
            stepped.AddPoint(12 * 3600, 2.0);
            stepped.AddPoint(24 * 3600, 1.0);
            Assert.Equal(IdahoPatternValidationFailureType.NoError, stepped.GetIsValid());
            // Time 0 is 06:00 on the pattern clock, which holds 1.0 until the 12 h point. Seven
            // hours later it is 13:00, past that point, giving 2.0.
            Assert.Equal(1.0, stepped.GetMultiplierForTime(0));
            Assert.Equal(2.0, stepped.GetMultiplierForTime(7 * 3600));

            // DailyMultipliers is indexed by DayOfWeek.
            stepped.DailyMultipliers[(int)DayOfWeek.Monday] = 3.0;
            // 13:00 on the Monday after, one cycle later.
            Assert.Equal(6.0, stepped.GetMultiplierForTime(31 * 3600));

            IdahoPattern continuous = new IdahoPattern(false, 0, 0, new DateTime(2024, 1, 7));
            continuous.AddPoint(0, 1.0);
            continuous.AddPoint(3600, 2.0);
            continuous.AddPoint(7200, 1.0);
            // Halfway between 1.0 at 0 s and 2.0 at 3600 s interpolates to 1.5.
            Assert.Equal(1.5, continuous.GetMultiplierForTime(1800), 6);
            // The rise from 1 to 2 and back over 7200 s averages 1.5.
            Assert.Equal(1.5, continuous.GetAverageMultiplierBetweenTimes(0, 7200), 6);

            IdahoPattern open = new IdahoPattern(true, 0, 0, DateTime.Today);
            open.AddPoint(0, 1.0);
            open.AddPoint(3600, 2.0);
            // The last point, 2.0, differs from the first, 1.0, so validation fails with this
            // reason.
            Assert.Equal(IdahoPatternValidationFailureType.LastMultiplierMustMatchStartMultiplier, open.GetIsValid());
        }
    }
}
