/*
 * Two import kinds, Historical and Realtime, with Historical as zero.
 */
namespace Syrofen.SCADA.Domain.Application.Import
{
	#region Enums

	public enum SCADAImportType
	{
		Historical,
		Realtime
	}

	#endregion Enums
}
