/*
 * Supplies channel calculators in two ways. NewCalculator returns one ChannelCalculator whatever
 * the header, while NewSectionCalculator picks a section-shape calculator from the channel's
 * FormType and hands it the uid and channel. Five form types are recognised.
 */
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for ChannelCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/7/2005 3:34:35 PM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class ChannelCalculatorFactory : CalculatorFactoryBase, IChannelCalculatorFactory
	{
		public ChannelCalculatorFactory()
		{}

		#region IChannelCalculatorFactory implementation ==============================

		public IChannelSectionCalculator NewSectionCalculator(object uid, IChannel channel)
		{
			// Left null when FormType matches none of the five cases, since the switch has no
			// default; callers of NewSectionCalculator must handle a null result.
			IChannelSectionCalculator calculator = null;

			switch (channel.FormType)
			{
				case DataType.FRMCHNCIR:
					calculator = new CircularChannelSectionCalculator(uid, channel);
					break;
				case DataType.FRMCHNRECT:
					calculator = new RectangularChannelSectionCalculator(uid, channel);
					break;
				case DataType.FRMCHNTRAPZ:
					calculator = new TrapezoidalChannelSectionCalculator(uid, channel);
					break;
				case DataType.FRMCHNPARAB:
					calculator = new ParabolicChannelSectionCalculator(uid, channel);
					break;
				case DataType.FRMCHNIRREG:
					calculator = new IrregularChannelSectionCalculator(uid, channel);
					break;
			}
			return calculator;
		}
		
		#endregion

		#region Overrides - CalculatorFactoryBase implementation =====================
		
		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// The header is not inspected, so every channel form gets a new ChannelCalculator and
			// this path never returns null.
			return new ChannelCalculator();
		}
		
		#endregion
	} // End ChannelCalculatorFactory
} // End Syrofen.Calculations.HHSolver.Calculators
