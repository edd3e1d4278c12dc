/*
 * Returns flushing results for one pipe from two readers on the water result connection. The
 * scenario's flushing reader stores target pipes by position, so each field first turns the
 * element ID into an index with IndexOfTargetPipe. It then reads velocity, shear stress, event ID
 * or pass flags at that index, or derives the velocity change and the combined target flag. The
 * three study fields, and every field of a pipe absent from that reader, go on to the cross-area
 * reader, which is keyed by element ID directly. A pipe found in neither reader gives NaN, an
 * unhandled field for a found pipe throws IndexOutOfRangeException, and over-time requests get a
 * NaN array.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;
	using System.Collections;
    using Syrofen.Calculations.Pressure.FlushingResultsReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Support.Support;

    public sealed class WaterFlushingLinkRecordDataBroker : WaterResultRecordDataBrokerBase {

		public WaterFlushingLinkRecordDataBroker(IResultDataConnection resultDataConnection)
								: base(resultDataConnection, "IdahoPipeFlushingResults") {}

        /// <summary>
        /// timeStep is not read, so a pipe has one flushing result per scenario.
        /// </summary>
        public sealed override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep) {
            FlushingResultsFileReader reader = null;
            FlushingCrossAreaResultsFileReader crossAreaReader;

            WaterResultDataConnection resultDataConnection =
                                        WaterDataConnection
                                        as WaterResultDataConnection;
            if(resultDataConnection != null) {
                reader = resultDataConnection.FlushingOutputReader(scenarioID);
            }
            // Both tests sit in one condition, so a null reader and a pipe that is not a target
            // take the same path to the cross-area lookup, whatever the field.
            if (reader != null && reader.ContainsTargetPipe(elementID)) {
                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_MaxAchievedVelocity)) {
                          // Each branch repeats this lookup, because the index, not the element
                          // ID, is what the reader's getters take.
                          int eleIndex = reader.IndexOfTargetPipe(elementID);
                          return Convert.ToDouble(
                                reader.
                                    GetMaxAchievedVelocity(eleIndex));
                        }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_FlushingEventId)) {
                          int eleIndex =
                                reader.IndexOfTargetPipe(elementID);
                            return reader.GetMaxAchievedVelocityEventID(eleIndex);
                        }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_IsSatisfied)) {
                          int eleIndex =
                            reader.IndexOfTargetPipe(elementID);
                          return reader.
                                GetIsVelocitySatisfied(eleIndex);
                      }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_ShearStressMaximumAchieved)) {
                          int eleIndex = reader.IndexOfTargetPipe(elementID);
                          return Convert.ToDouble(
                                reader.
                                    GetShearStressMaximumAchieved(eleIndex));
                      }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_SatisfiesFlushingShearStress)) {
                          int eleIndex =
                            reader.IndexOfTargetPipe(elementID);
                          return reader.
                                SatisfiesTargetShearStress(eleIndex);
                      }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_BaseMaximumVelocity)) {
                          int eleIndex = reader.IndexOfTargetPipe(elementID);
                          return Convert.ToDouble(
                                reader.
                                    GetBaseMaximumVelocity(eleIndex));
                        }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_VelocityChange)) {
                      // Both velocities are read at the same index and subtracted in float before
                      // widening. A maximum achieved of 3.5 over a base of 1.25 gives 2.25, and a
                      // drop gives a negative change.
                      int eleIndex = reader.IndexOfTargetPipe(elementID);
                      float baseVelocity =
                               reader.GetBaseMaximumVelocity(eleIndex);
                      float velChange =
                            reader.GetMaxAchievedVelocity(eleIndex) - baseVelocity;
                      return Convert.ToDouble(velChange);
                        }

                if(fieldTypeName.Equals(
                    WaterResultFields.
                        IdahoPipeFlushingResults_SatisfiesFlushingTarget)) {
                          // True only when both the velocity test and the shear stress test pass
                          // for this pipe; either one failing gives false.
                          int eleIndex = reader.IndexOfTargetPipe(elementID);
                          bool velocity = reader.GetIsVelocitySatisfied(eleIndex);
                          bool stress = reader.SatisfiesTargetShearStress(eleIndex);
                          return (velocity
                                     && stress) ? true : false;
                        }

                // Study fields are answered below by the cross-area reader for the active
                // flushing study. Any other unknown field throws.
                if (!fieldTypeName.Equals(WaterResultFields.IdahoPipeFlushingResults_StudyMaxAchievedVelocity) &&
                    !fieldTypeName.Equals(WaterResultFields.IdahoPipeFlushingResults_StudyShearStressMaximumAchieved) &&
                    !fieldTypeName.Equals(WaterResultFields.IdahoPipeFlushingResults_StudyFlushingEventId)) {
					throw new IndexOutOfRangeException();
				}
            }

            // The cross-area reader is looked up by the active flushing study ID for every pipe.
            crossAreaReader = resultDataConnection.FlushingCrossAreaOutputReader(resultDataConnection.ActiveFlushingStudyID);

            #region Flushing Cross Area Pipe

            // Reached for the study fields of a target pipe and for any field of a pipe the first
            // reader lacks. scenarioID plays no part from here on.
            if (crossAreaReader != null && crossAreaReader.ContainsTargetPipeID(elementID)) {
                // Unlike the first reader, this one takes the element ID itself, with no index
                // lookup.
                if (fieldTypeName.Equals(WaterResultFields.IdahoPipeFlushingResults_StudyMaxAchievedVelocity)) {
                    float velocity = crossAreaReader.GetMaxAchievedVelocity(elementID);
                    return Convert.ToDouble(velocity);
                }

                if (fieldTypeName.Equals(WaterResultFields.IdahoPipeFlushingResults_StudyShearStressMaximumAchieved)) {
                    float shear = crossAreaReader.GetShearStressMaximumAchieved(elementID);
                    return Convert.ToDouble(shear);
                }

                if (fieldTypeName.Equals(WaterResultFields.IdahoPipeFlushingResults_StudyFlushingEventId)) {
                    return crossAreaReader.GetFlushingEventID(elementID);
                } else {
					// Any field other than the three study fields throws here, so a non-study
					// field for a pipe known only to the cross-area reader is an error rather than
					// NaN.
					throw new IndexOutOfRangeException();
				}
            }

            #endregion

            // Reached when the cross-area reader is null or does not hold the pipe.
            return Double.NaN;
        }

        public sealed override System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep) {
            // Only forwards to the base class, so the result is the base's own.
            return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
        }

        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName) {
            // There are no flushing results over time; the NaN array comes from NaNDoubleArray for
            // the scenario.
            return NaNDoubleArray(scenarioID);
        }
    }
}
