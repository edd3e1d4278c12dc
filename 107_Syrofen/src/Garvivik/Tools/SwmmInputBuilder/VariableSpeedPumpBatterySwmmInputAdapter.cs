/*
 * Adds no build logic of its own; it only overrides three base-class properties so that
 * BasePumpSwmmInputAdapter works on advanced variable speed pump battery elements.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework;

using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Builds SWMM input file pump related entires for Advanced Variable Speed Pump instances.
    /// </summary>
    public class VariableSpeedPumpBatterySwmmInputAdapter : BasePumpSwmmInputAdapter
    {
        /// <summary>
        /// Passes every argument through to the base adapter unchanged.
        /// </summary>
        public VariableSpeedPumpBatterySwmmInputAdapter(IDomainElement el, 
                                                        DynamicDomainDataSet domainDataSet, 
                                                        SwmmInputFile file, 
                                                        IHydrologyHydraulicsRunner hhRunner, 
                                                        GarvivikSwmmInputBuilder builder)
            : base(el, domainDataSet, file, hhRunner, builder)
        {
        }

       

        #region Properties
        #region Inherited
        protected override int ElementType
        {
            get { return (int)DomainElementType.VspbAssetStormSewerPump; }
        }

        /// <summary>
        /// Returned as the pump definition ID label; for this element type it is the Vspb
        /// definition field.
        /// </summary>
        protected override string PumpDefinitionIDLabel
        {
            get
            {
                return "Physical_VspbDefinition";                
            }
        }

        /// <summary>
        /// The same element type as ElementType, exposed as the enum rather than an int.
        /// </summary>
        protected override DomainElementType PumpType { get { return DomainElementType.VspbAssetStormSewerPump; } }
        #endregion
        #endregion
    }
}
