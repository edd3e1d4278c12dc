/*
 * Gives motor efficiency as a function of speed. The single-value constructor creates a
 * fixed-efficiency motor over an empty base curve. The field-based constructor creates a variable
 * speed drive whose efficiency is interpolated from its curve.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using Syrofen.Calculations.Support;
	using Syrofen.Domain;

	public class MotorEfficiencyCurve : GenericCurve
	{
		private bool m_isVariableSpeedDrive;
		private double m_motorEfficiency;

		public MotorEfficiencyCurve(double motorEfficiency)
			: base(new double[0], new double[0])
		{
			m_isVariableSpeedDrive = false;
			m_motorEfficiency = motorEfficiency;
		}

		public MotorEfficiencyCurve(int count, IUnitizedField xValuesField, IUnitizedField yValuesField)
			: base(count, xValuesField, yValuesField)
		{
			m_isVariableSpeedDrive = true;
		}

		private bool IsVariableSpeedDrive
		{
			get { return m_isVariableSpeedDrive; }
		}

		private double MotorEfficiency
		{
			get { return m_motorEfficiency; }
		}

		/// <summary>
		/// For a fixed-efficiency motor the speed is ignored, and the value given at construction
		/// is returned.
		/// </summary>
		public double GetEfficiencyForSpeed(double speed)
		{
			if (!IsVariableSpeedDrive) {
				return MotorEfficiency;
			}
			return InterpolateForKnownX(speed);
		}
	}
}
