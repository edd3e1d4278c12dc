/*
 * Abstract base for SWMM result brokers that gives subclasses helpers over the shared result data
 * connection. They fetch another record's broker by name and read one field for an element and
 * scenario, either at one time step or over all steps. They also widen float arrays to doubles,
 * map a scenario to its alternative of a given type, and expose the connection as its
 * SWMM-specific type.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public abstract class SWMMResultRecordDataBrokerBase : DynamicResultRecordDataBrokerBase
    {
        //====================================================================

        public enum PipeDirectionEnum
        {
            /// <summary>
            /// Incoming is pinned to 0, so Outgoing is 1.
            /// </summary>
            Incoming = 0,
            Outgoing
        }

        //====================================================================

        public SWMMResultRecordDataBrokerBase(IResultDataConnection resultDataConnection,
            string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
        }


        protected object GetResultValue(int elementID, int scenarioID,  
            int timeStep, string resultRecord, string resultField)
        {
            // The target broker is looked up by record name on every call, and GetValue takes the
            // field before the time step.
            object resultValue = ResultDataConnection.ResultRecordDataBroker(resultRecord).GetValue(elementID, scenarioID, 
                resultField, timeStep);

            return resultValue;
        }


        protected Array GetResultValuesOverTime(int elementID, int scenarioID,
            string resultRecord, string resultField)
        {
            
            Array resultValues = ResultDataConnection.ResultRecordDataBroker(resultRecord).GetValuesOverTime(elementID, scenarioID, 
                resultField);

            return resultValues;
        }

        protected double[] FloatArrayToDoubleArray(float[] floatArray)
        {
            double[] doubleArray = ArrayLibrary.ToDoubleArray(floatArray);

            return doubleArray;
        }

        protected int GetAlternativeIDFromScenarioID(int scenarioID, AlternativeType altType)
        {

            // The direct cast throws if the scenario manager returns something that is not an
            // IScenario.
            IScenario thisScenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

            // The alternative type is passed as its integer value.
            int alternativeID = thisScenario.AlternativeID((int)altType);

            return alternativeID;
        }

        protected SWMMResultDataConnection SWMMResultDataConnection
        {
            get
            {
                // The direct cast throws InvalidCastException unless the connection is a
                // SWMMResultDataConnection.
                return (SWMMResultDataConnection)ResultDataConnection;
            }
        }
        
    }
}
