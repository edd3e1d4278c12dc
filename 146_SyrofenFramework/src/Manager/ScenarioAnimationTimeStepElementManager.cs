/*
 * Holds the time steps of a scenario animation as ScenarioAnimationTimeStepElement objects and
 * exposes their time, index, clock and date values as fields. Load replaces the list from parallel
 * arrays and records the scenario id; GetTimes and GetTimeStepIndexAt read the loaded list back.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
	public class ScenarioAnimationTimeStepElementManager : SelectableObjectListManagerBase
	{
		FieldCollection m_fields;
		int m_intActiveScenarioID;

		public ScenarioAnimationTimeStepElementManager()
		{
		}
		
		#region IManagerBase Members

		public override FieldCollection SupportedFields()
		{
			// Fields are built once and cached, so GetTimeFormatter is called only on the first
			// call.
			if (m_fields == null)
			{
				m_fields = new FieldCollection(3);

				m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
					"Time", typeof(double), GetTimeFormatter(),
					Unit.Seconds, ChoiceValidaterFactory.Current.None(), "TimeLabel",
					String.Empty, String.Empty, 0.0), this, "Time"));

				m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
					"TimeStepIndex", typeof(int), String.Empty,
					Unit.None, ChoiceValidaterFactory.Current.None(), "TimeStepIndexLabel",
					String.Empty, String.Empty, 0), this, "TimeStepIndex"));

				m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
					"ClockTime", typeof(string), String.Empty,
					Unit.None, ChoiceValidaterFactory.Current.None(), "ClockTimeLabel",
					String.Empty, String.Empty, "00:00:00"), this, "ClockTime"));
			
				m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
					"DateTime", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime),
					Unit.Seconds, ChoiceValidaterFactory.Current.None(), "DateTimeLabel",
					String.Empty, String.Empty, 0.0), this, "DateTime"));
			}
			return m_fields;
		}

		#endregion

		public void Load(double[] timeSteps, int[] indices, int activeScenarioID)
		{
			this.Elements().Clear();

			// If indices has fewer entries than timeSteps, positions are used instead: with three
			// time steps and an empty indices array the indices become 0, 1 and 2, while indices
			// {5, 7, 9} are used as given. Extra entries in indices are ignored.
			bool boolUseTimestepPositionAsAnimationIndex = indices.Length < timeSteps.Length;
			for (int i = 0; i < timeSteps.Length; i++)
			{
				if (!boolUseTimestepPositionAsAnimationIndex)
				{
					// The values are boxed as double and int, exactly the types NewElement
					// unboxes; boxing any other numeric type would make that unboxing throw
					// InvalidCastException.
					Add(new object[] {timeSteps[i], indices[i]});
				}
				else
				{
					Add(new object[] {timeSteps[i], i});
				}
			}

			// Stays 0 until Load is first called.
			m_intActiveScenarioID = activeScenarioID;
		}

		public double[] GetTimes()
		{
			IList list = this.Elements();
			double[] array = new double[list.Count];

			for(int i = 0; i < list.Count; i++)
			{
				array[i] = (list[i] as ScenarioAnimationTimeStepElement).Time;
			}

			return array;
		}

		public int GetTimeStepIndexAt(int index)
		{
			// An index outside the list is returned unchanged, so -1 gives -1.
			if (index > -1 && index < Count)
			{
				return ((ScenarioAnimationTimeStepElement)Elements()[index]).TimeStepIndex;
			}
			return index;	
		}

		public override System.Type ElementType
		{
			get
			{
				return typeof(ScenarioAnimationTimeStepElement);
			}
		}

		public int ActiveScenarioID
		{
			get
			{
				return m_intActiveScenarioID;
			}
		}

		protected virtual String GetTimeFormatter()
		{
			return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended);
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// Any other argument count produces null rather than an element.
			if (aarrayArgs.Length != 2)   // First param is time double, second is TimeStepIndex int.
			{
				return null;
			}
			return new ScenarioAnimationTimeStepElement((double) aarrayArgs[0], (int) aarrayArgs[1]);
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}
	}
}
