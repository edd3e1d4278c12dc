/*
 * Holds a single sample along a pipe: its position as a percentage down the pipe, and the data
 * value at that position.
 */
namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Class for partial pipe data.
	/// </summary>
	public class PartialPipeDataPoint
   {
      private double m_percentDownPipe;
      private double m_dataValue;

      /// <summary>
      /// Both the position and the value start at zero.
      /// </summary>
      public PartialPipeDataPoint()
         : this(0, 0)
      {
      }

      public PartialPipeDataPoint(double percentDownPipe, double dataValue)
      {
         m_percentDownPipe = percentDownPipe;
         m_dataValue = dataValue;
      }

      public double PercentDownPipe
      {
			get
			{
				return m_percentDownPipe;
			}

			set
			{
				m_percentDownPipe = value;
			}
      }

      public double DataValue
      {
			get
			{
				return m_dataValue;
			}

			set
			{
				m_dataValue = value;
			}
      }
   }
}
