/*
 * Connection contract that adds a SCADA data reader; the element record broker casts its result
 * connection to this type before every signal read.
 */
using Syrofen.Support.Support;
using ScadaReader = Syrofen.Calculations.Scada.ScadaReader;

namespace Syrofen.Calculations.Scada.Domain
{
	public interface IScadaDataConnection : IConnection
	{
		ScadaReader.IScadaDataReader GetScadaDataReader();
	} // interface IScadaDataConnection
} // Syrofen.Calculations.Scada.Domain
