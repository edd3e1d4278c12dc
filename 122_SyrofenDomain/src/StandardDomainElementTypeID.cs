namespace Syrofen.Domain
{
    /// <summary>
    /// Ids of the domain element types under the product-neutral names some callers give them
    /// (217's control wizard and SCADA quick-add helpers): each is the DomainElementType id of the
    /// water (or, for SewerNode, the pressure sewer) element type of that kind.
    /// </summary>
    public static class StandardDomainElementTypeID
    {
        public const int IdahoPipe = (int)DomainElementType.IdahoPipeElementManager;
        /// <summary>Any water node (the base of junctions, tanks, hydrants and reservoirs).</summary>
        public const int WaterNode = (int)DomainElementType.BaseIdahoNodeElementManager;
        /// <summary>The water storage element: the tank.</summary>
        public const int WaterStorageNode = (int)DomainElementType.IdahoTankElementManager;
        /// <summary>The water node of fixed grade that takes up or gives any flow: the reservoir.</summary>
        public const int WaterSinkNode = (int)DomainElementType.IdahoReservoirElementManager;
        public const int WaterPump = (int)DomainElementType.StandardPumpElementManager;
        /// <summary>The sewer storage node a pump draws from: the wet well.</summary>
        public const int SewerNode = (int)DomainElementType.WetWellElementManager;
    }
}
