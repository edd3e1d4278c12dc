/*
 * Exposes pump-curve values held as one dictionary per time step, choosing the dictionary that
 * matches the active scenario's current time step. The constructor keeps the result connection of
 * the active numerical engine only when it can translate time steps. GetValues then maps the
 * scenario's active step to the element's own step index through that connection. Without it,
 * GetValues uses the active step directly, or step 0 when the main engine has no results.
 * Subclasses supply only the fixed units.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public abstract class PumpCurveGraphFieldBase : IUnitizedField, IField
	{
        public PumpCurveGraphFieldBase(int domainElementId, string name, string label, IDictionary[] timeIndexedPositionedValues,Syrofen.Domain.IScenario activeScenario)
		{
			m_name = name;
			m_label = label;
			m_domainElementId = domainElementId;
			m_timeIndexedValues = timeIndexedPositionedValues;
			m_activeScenario=activeScenario;
			m_resultDataConnection = null;

		      // Needs a non-null scenario; the result connection is looked up once here, not on
		      // each read.
		      Syrofen.Domain.IResultDataConnection resultDataConnection = 	activeScenario.Manager.DomainDataSet.NumericalEngine(activeScenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord")).ResultDataConnection;
            
			  if (resultDataConnection is Syrofen.Domain.ITranslatingTimeStepsResultDataConnection) 
			{
				m_resultDataConnection = (Syrofen.Domain.ITranslatingTimeStepsResultDataConnection)resultDataConnection;
			}

		}

		/// <summary>
		/// Single-value reads are not supported and always give 0; values come only through
		/// GetValues.
		/// </summary>
		public double GetDoubleValue(int id)
		{
			return 0;
		}

		public object GetValue(int id)
		{
			return GetDoubleValue(id);
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}
		public IDictionary GetValues()
		{
			if ( m_resultDataConnection != null )
			{
                // The translated index applies only when results exist; otherwise step 0 is used.
                if(m_resultDataConnection.HasResults(ActiveScenario.Id)  )
                {
                  
				 	int timeStep =  m_resultDataConnection.GetTranslatedTimeStepIndex(ActiveScenario.Id, this.m_domainElementId, ActiveScenario.ActiveTimeStep, false);
					return GetValuesAtTimeStep(timeStep);
                }
                else
                {
                    return GetValuesAtTimeStep(0);
                }
			}
			else
			{
				string mainNumericalEngine= ActiveScenario.Manager.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();

				if(ActiveScenario.ResultManager(mainNumericalEngine).HasResults == false	)
				{
					return GetValuesAtTimeStep(0);	
				}

				return GetValuesAtTimeStep(ActiveScenario.ActiveTimeStep);
			}
		}

		public IDictionary GetValuesAtTimeStep(int timeStep)
		{
			// A step past the last dictionary gives a new empty dictionary; for example, 3
			// dictionaries and step 3 give an empty result.
			if ( TimeIndexedValues.Length <= timeStep )
			{
                IDictionary defaultValue = new Hashtable(0);
                return defaultValue;
			}
			return TimeIndexedValues[timeStep];
		}

		public int TimeSteps
		{
			get
			{
				return TimeIndexedValues.Length;
			}
		}

		/// <summary>
		/// Each subclass fixes its unit here, so the stored values are read without conversion.
		/// </summary>
		public abstract UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get;
			set;
		}

		public abstract UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get;
		}

		public int Id
		{
			get
			{
				return 0;
			}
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

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

		public string Label
		{
			get
			{
				return m_label;
			}
			set
			{
			}
		}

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

		public object DefaultValue
		{
			get
			{
				return (double)0;
			}
		}

        private string m_name;

        private string m_label;

        private int m_domainElementId;

        private IDictionary[] m_timeIndexedValues;
		
		
	    private IDictionary[] TimeIndexedValues
		{
			get
			{
				return m_timeIndexedValues;
			}
		}
		
		Syrofen.Domain.IScenario ActiveScenario
		{
			get
			{
				return m_activeScenario;
			}
		}

		private Syrofen.Domain.IScenario m_activeScenario;

		private Syrofen.Domain.ITranslatingTimeStepsResultDataConnection m_resultDataConnection;
	}
}
