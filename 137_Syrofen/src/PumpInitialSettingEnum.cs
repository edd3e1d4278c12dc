using Syrofen.Support.Support;
/// <summary>
/// On is 0, so a default-initialised pump starts on.
/// </summary>
public enum PumpInitialSettingEnum
{
	PumpInitialOnType,
	PumpInitialOffType
}
