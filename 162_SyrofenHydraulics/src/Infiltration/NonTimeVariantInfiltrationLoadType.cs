/*
 * Base for time-independent infiltration loads: subclasses supply the local infiltration, and the
 * total adds InfiltrationAdditionalFlow, which is NaN until set. InfiltrationRate starts at 0.0.
 */
namespace Syrofen.Hydraulics.Infiltration
{
	public abstract class NonTimeVariantInfiltrationLoadType : InfiltrationLoadTypeBase
	{
		protected double m_InfiltrationRate = new double();

		public NonTimeVariantInfiltrationLoadType(){}

		public abstract double CalculateLocalInfiltration();

		public virtual double CalculateLocalTotalInfiltration()
		{
			return CalculateLocalInfiltration() + InfiltrationAdditionalFlow;
		}

		#region Properties
		public double InfiltrationRate
		{
			get {return m_InfiltrationRate;}
			set { m_InfiltrationRate = value; }
		}
		#endregion Properties
	}
}
