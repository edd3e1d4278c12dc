/*
 * Holds a coefficient and a factor for each of five bench shapes (flat, depressed, half-benched,
 * full-benched, improved), in both a submerged and an unsubmerged state, for twenty values in all.
 * Each value is exposed through a plain get/set property with no validation or calculation.
 * Because it is a struct, it is copied on assignment and when passed by value, so setting a
 * property on a copy leaves the caller's instance unchanged.
 */
namespace Syrofen.Hydraulics.HeadLossMethods
{
	public struct Hec22BenchingCalcOptions
	{
		/// <summary>
		/// Coefficient backing fields, one per shape and submersion state. None has an initializer,
		/// so a default instance reads 0.0 for each until its property is set.
		/// </summary>
		double m_flatSubmergedCoefficient;
		double m_flatUnsubmergedCoefficient;
		double m_depressedSubmergedCoefficient;
		double m_depressedUnsubmergedCoefficient;
		double m_halfBenchedSubmergedCoefficient;
		double m_halfBenchedUnsubmergedCoefficient;
		double m_fullBenchedSubmergedCoefficient;
		double m_fullBenchedUnsubmergedCoefficient;
		double m_ImprovedUnsubmergedCoefficient;
		double m_ImprovedSubmergedCoefficient;
		/// <summary>
		/// Factor backing fields, paired one-to-one with the coefficient fields above by shape and
		/// submersion state.
		/// </summary>
		double m_flatSubmergedFactor;
		double m_flatUnsubmergedFactor;
		double m_depressedSubmergedFactor; 
		double m_depressedUnsubmergedFactor;
		double m_halfBenchedSubmergedFactor;
		double m_halfBenchedUnsubmergedFactor; 
		double m_fullBenchedSubmergedFactor; 
		double m_fullBenchedUnsubmergedFactor;
		double m_ImprovedUnsubmergedFactor;
		double m_ImprovedSubmergedFactor;

		/// <summary>
		/// The factor properties read and write their backing fields directly, so any value,
		/// including a negative value or NaN, is stored as given.
		/// </summary>
		public double FlatSubmergedFactor
		{
			get { return m_flatSubmergedFactor; }
			set { m_flatSubmergedFactor = value; }
		}
		public double FlatUnsubmergedFactor
		{
			get { return m_flatUnsubmergedFactor; }
			set { m_flatUnsubmergedFactor = value; }
		}
		public double DepressedSubmergedFactor
		{
			get { return m_depressedSubmergedFactor; }
			set { m_depressedSubmergedFactor = value; }
		}
		public double DepressedUnsubmergedFactor
		{
			get { return m_depressedUnsubmergedFactor; }
			set { m_depressedUnsubmergedFactor = value; }
		}
		public double HalfBenchedSubmergedFactor
		{
			get { return m_halfBenchedSubmergedFactor; }
			set { m_halfBenchedSubmergedFactor = value; }
		}
		public double HalfBenchedUnsubmergedFactor
		{
			get { return m_halfBenchedUnsubmergedFactor; }
			set { m_halfBenchedUnsubmergedFactor = value; }
		}
		public double FullBenchedSubmergedFactor
		{
			get { return m_fullBenchedSubmergedFactor; }
			set { m_fullBenchedSubmergedFactor = value; }
		}
		public double FullBenchedUnsubmergedFactor
		{
			get { return m_fullBenchedUnsubmergedFactor; }
			set { m_fullBenchedUnsubmergedFactor = value; }
		}
		public double ImprovedSubmergedFactor
		{
			get { return m_ImprovedSubmergedFactor; }
			set { m_ImprovedSubmergedFactor = value; }
		}
		public double ImprovedUnsubmergedFactor
		{
			get { return m_ImprovedUnsubmergedFactor; }
			set { m_ImprovedUnsubmergedFactor = value; }
		}


		/// <summary>
		/// The coefficient properties follow the same pass-through pattern. Nothing here links a
		/// coefficient to its factor, so setting one leaves the other at whatever value it held
		/// before.
		/// </summary>
		public double FlatSubmergedCoefficient
		{
			get { return m_flatSubmergedCoefficient; }
			set { m_flatSubmergedCoefficient = value; }
		}
		public double FlatUnsubmergedCoefficient
		{
			get { return m_flatUnsubmergedCoefficient; }
			set { m_flatUnsubmergedCoefficient = value; }
		}
		public double DepressedSubmergedCoefficient
		{
			get { return m_depressedSubmergedCoefficient; }
			set { m_depressedSubmergedCoefficient = value; }
		}
		public double DepressedUnsubmergedCoefficient
		{
			get { return m_depressedUnsubmergedCoefficient; }
			set { m_depressedUnsubmergedCoefficient = value; }
		}
		public double HalfBenchedSubmergedCoefficient
		{
			get { return m_halfBenchedSubmergedCoefficient; }
			set { m_halfBenchedSubmergedCoefficient = value; }
		}
		public double HalfBenchedUnsubmergedCoefficient
		{
			get { return m_halfBenchedUnsubmergedCoefficient; }
			set { m_halfBenchedUnsubmergedCoefficient = value; }
		}
		public double FullBenchedSubmergedCoefficient
		{
			get { return m_fullBenchedSubmergedCoefficient; }
			set { m_fullBenchedSubmergedCoefficient = value; }
		}
		public double FullBenchedUnsubmergedCoefficient
		{
			get { return m_fullBenchedUnsubmergedCoefficient; }
			set { m_fullBenchedUnsubmergedCoefficient = value; }
		}
		public double ImprovedSubmergedCoefficient
		{
			get { return m_ImprovedSubmergedCoefficient; }
			set { m_ImprovedSubmergedCoefficient = value; }
		}
		public double ImprovedUnsubmergedCoefficient
		{
			get { return m_ImprovedUnsubmergedCoefficient; }
			set { m_ImprovedUnsubmergedCoefficient = value; }
		}
	}
}
