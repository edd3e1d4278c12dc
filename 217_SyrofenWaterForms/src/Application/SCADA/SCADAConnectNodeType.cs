/*
 * Names four emergency response kinds and declares a callback that returns the SCADAConnect
 * simulator tree editor model.
 */
namespace Syrofen.Water.Forms.Application.SCADA
{
	#region Using Directives


	#endregion

	public enum EmergencyResponseType
	{
		Fire,
		PipeBreak,
		Contamination,
		Shutdown
	}
}

namespace Syrofen.Water.Forms.Application.SCADA.UI
{
	using Syrofen.Water.Forms.EditorModel.SCADA.UI;

	public delegate SCADAConnectSimulatorTreeEditorModel GetSCADAConnectSimulatorTreeEditorModelDelegate();
}
