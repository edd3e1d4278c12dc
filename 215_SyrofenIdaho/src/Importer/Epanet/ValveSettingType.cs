namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// The members of a pressure valve's PressureValveSetting field (the water schema's
	/// ValvePressureType is 0) that the EPANET import sets: an EPANET pressure valve's setting is
	/// a pressure, whichever units the file uses.
	/// </summary>
	public enum ValveSettingType
	{
		Pressure = 0
	}
}
