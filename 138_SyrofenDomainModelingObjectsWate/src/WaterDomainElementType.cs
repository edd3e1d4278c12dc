namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// The water network's element types under their short names, as DomainElementType values (the
	/// curve panels of 217 switch on a DomainElementType with them, 204's graph model compares ids with
	/// ScadaElement). Each is the type of the water schema (IdahoSchema) that the name stands for.
	/// GeneralValve and GeneralPump are the transient product's general valve and general pump, which
	/// no schema here holds: they take ids that no DomainElementType member has.
	/// </summary>
	public static class WaterDomainElementType
	{
		public const DomainElementType Junction = DomainElementType.IdahoJunctionElementManager;
		public const DomainElementType FireHydrant = DomainElementType.IdahoHydrantElementManager;
		public const DomainElementType Tank = DomainElementType.IdahoTankElementManager;
		public const DomainElementType Reservoir = DomainElementType.IdahoReservoirElementManager;
		public const DomainElementType Pipe = DomainElementType.IdahoPipeElementManager;
		public const DomainElementType Pump = DomainElementType.StandardPumpElementManager;
		public const DomainElementType VariableSpeedPumpBattery = DomainElementType.VariableSpeedPumpBatteryElementManager;
		public const DomainElementType PRV = DomainElementType.PRVElementManager;
		public const DomainElementType PSV = DomainElementType.PSVElementManager;
		public const DomainElementType PBV = DomainElementType.PBVElementManager;
		public const DomainElementType FCV = DomainElementType.FCVElementManager;
		public const DomainElementType TCV = DomainElementType.TCVElementManager;
		public const DomainElementType GPV = DomainElementType.GPVElementManager;
		public const DomainElementType ScadaElement = DomainElementType.ScadaElementManager;
		public const DomainElementType GeneralValve = (DomainElementType)(-21711);
		public const DomainElementType GeneralPump = (DomainElementType)(-21712);
	}
}
