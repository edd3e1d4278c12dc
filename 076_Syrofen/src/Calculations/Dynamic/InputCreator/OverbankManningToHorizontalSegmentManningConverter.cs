/*
 * Builds a per-station Manning's n array for a cross section from left-bank, channel and
 * right-bank roughness, filling only station 0 and the given bank stations.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using System.Windows.Forms;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
  public class OverbankManningToHorizontalSegmentManningConverter
  {
    public OverbankManningToHorizontalSegmentManningConverter()
    {
    }

    /// <summary>
    /// Bank indices must be -1 or within the array; with zero stations, writing station 0 throws.
    /// For example, 6 stations with left 2 and right 4 give [nL, 0, nC, 0, nR, 0]. With left -1,
    /// station 0 takes the channel value instead.
    /// </summary>
    public static double[] GetHorizontalMannings(int leftBankStationIndex, int rightBankStationIndex, double leftBankManning,
      double rightBankManning, double channelManning, int numOfStations)
    {      
        double[] horizontalMannings = new double[numOfStations];
        for (int i = 0; i < numOfStations; i++ )
        {
          horizontalMannings[i] = 0;
        }

        if (leftBankStationIndex != -1)
        {
          horizontalMannings[0] = leftBankManning;
          horizontalMannings[leftBankStationIndex] = channelManning;
        }
        else
        {
          horizontalMannings[0] = channelManning;
        }

        if (rightBankStationIndex != -1)
        {
          horizontalMannings[rightBankStationIndex] = rightBankManning;          
        }
        return horizontalMannings;
    }
  }
}
