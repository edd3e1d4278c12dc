/*
 * Declares a disposable catalog conduit reader and a validator for pipe-arch catalog entries. The
 * reader checks whether it holds a catalog conduit ID, switches notifications on or off, builds a
 * uniform flow section for a conduit and exposes its validator, whose two methods report size
 * mismatches and areas outside a range.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Calculations.GVFSolver;


namespace Syrofen.Calculations.StormSewer
{
    public interface ICatalogConduitDataReader : IElementDataReader, IDisposable
    {
        bool ContainsCatalogConduit(int id);

        /// <summary>
        /// Sets whether or not the validation should actually generate the notifications 
        /// or silently skip validation.
        /// </summary>
        void SetIsValidating(bool isValidating);

        /// <summary>
        /// Returns the flow section for a catalog entry and class size under the given friction
        /// methods. The catalog shape, material and wall thickness come back through out
        /// parameters.
        /// </summary>
        UniformFlowSectionBase GetCatalogConduitSection(int catalogConduitId, string classSize, HmFrictionMethodEnum hmFrictionMethod, IFrictionMethod hydraulicsFrictionMethod, GVFConduit conduit, bool isRunDesign, out CatalogConduitShapeEnum conduitShapeInCatalog, out string material, out double conduitThickness);

        /// <summary>
        /// The catalog conduit data validater.
        /// </summary>
        ICatalogConduitValidation CatalogConduitValidater
        { get;}
    }

    public interface ICatalogConduitValidation : IElementValidation
    {
        void CreatePipeArchSizeMismatchUserNotification(NotificationLevel level, int catalogConduitId, string conduitLabel, string sizeOneLabel, string sizeTwoLabel, bool isValidating);

        void CreatePipeArchAreaMustBeInRangeUserNotification(NotificationLevel level, int catalogConduitId, string conduitLabel, double minArea, double maxArea, string formatterName, bool isValidating);
    }
}
