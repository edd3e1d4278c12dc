/*
 * Holds an element id together with an array of PartialPipeDataPoint values. The array is stored
 * and returned as given.
 */
namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Class for partial pipe data.
	/// </summary>
	public class PartialPipeData
   {
      private int m_id;
      private PartialPipeDataPoint[] m_dataPoints;

      /// <summary>
      /// Leaves DataPoints null; callers must set it or handle null.
      /// </summary>
      public PartialPipeData(int id)
         : this(id, null)
      {
      }

      public PartialPipeData(int id, PartialPipeDataPoint[] dataPoints)
      {
         m_id = id;
         m_dataPoints = dataPoints;
      }

      public int ID
      {
			get
			{
				return m_id;
			}

			set
			{
				m_id = value;
			}
      }

      public PartialPipeDataPoint[] DataPoints
      {
			get
			{
				return m_dataPoints;
			}

			set
			{
				m_dataPoints = value;
			}
      }
   }
}
