/*
 * Declares a parameterless delegate type that produces an IScadaSourceAdapter.
 */
namespace Syrofen.SCADA.Forms
{
	public delegate IScadaSourceAdapter ScadaSourceDelegate();
}
