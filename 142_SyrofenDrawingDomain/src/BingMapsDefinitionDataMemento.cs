namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// Memento for storing/restoring Bing Maps definition states.
    /// </summary>
    public class BingMapsDefinitionDataMemento : VirtualMapsDefinitionDataMemento
    {
        /// <summary>
        /// The constructor is internal so that only the factory in this assembly creates these.
        /// </summary>
        internal BingMapsDefinitionDataMemento() { /* Factory must create these */ }

        public override void SetState(IBackgroundLayerVirtualMapsDefinitionData bingMapData)
        {
            base.SetState(bingMapData);

            // The cast throws unless the data is Bing Maps definition data.
            this.BingMapsImagerySet = ((IBackgroundLayerBingMapsDefinitionData)bingMapData).BingMapsImagerySet;
        }

        /// <summary>
        /// Exposes the stored Bing Maps imagery set.
        /// </summary>
        internal int BingMapsImagerySet { get; set; }
    }
}
