/*
 * Shared base for infiltration loads. Its fields start as NaN, so any total that adds
 * InfiltrationAdditionalFlow stays NaN until that flow is set.
 */
namespace Syrofen.Hydraulics.Infiltration
{
	public abstract class InfiltrationLoadTypeBase : IInfiltrationLoadType
	{
		protected double m_LocalInfiltration = double.NaN;
		protected double m_InfiltrationAdditionalFlow = double.NaN;

		protected double m_LocalTotalInfiltration = double.NaN;

		public InfiltrationLoadTypeBase(){}

		public double InfiltrationAdditionalFlow
		{
			get { return m_InfiltrationAdditionalFlow; }
			set { m_InfiltrationAdditionalFlow = value; }
		}
	}
}
