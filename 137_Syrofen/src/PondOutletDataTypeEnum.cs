using Syrofen.Support.Support;
/// <summary>
/// The composite outlet is 0, so an unset field has an outlet, not none.
/// </summary>
public enum PondOutletDataTypeEnum
{
	PondCompositeOutletType,
	NoPondOutletType
}
