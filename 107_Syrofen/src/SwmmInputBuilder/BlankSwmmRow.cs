/*
 * Supplies a table row whose written output is just a newline, which gives an empty line.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
	public class BlankSwmmRow :SwmmInputRow
  {
    public BlankSwmmRow() : base(null, 0, new System.Collections.Hashtable())
    {
    }

    public override string WriteOutData()
    {
      return "\n";
    }
  }
}
