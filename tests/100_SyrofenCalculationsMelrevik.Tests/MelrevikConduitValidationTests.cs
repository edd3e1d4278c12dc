/*
 * Tests ValidateDesignConduitShapeAndMaterialInConduitCatalog, which looks at conduits marked for
 * design and switches design off for those it cannot design, adding notifications as it goes. The
 * catalog argument is a two-dimensional array of lists indexed by shape in its second dimension; a
 * shape whose slot is null has no catalog sizes. Conduits whose design flag is already off get no
 * notification. The bool argument selects validating, where a fatal notification is only listed,
 * or a run, where the call throws.
 */
using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Tests
{
    public class MelrevikConduitValidationTests
    {
        /// <summary>
        /// Builds a conduit with its local constraint asking for design; a material of -1 is the
        /// case these tests treat as no material selected.
        /// </summary>
        private static GVFConduit DesignedConduit(int id, ConduitShapeEnum shape, int material, UniformFlowSectionBase section)
        {
            GVFConduit conduit = new GVFConduit();
            conduit.HmiID = id;
            conduit.ConduitShape = shape;
            conduit.MaterialType = material;
            conduit.ConduitSection = section;
            conduit.LocalConstraint = new ConduitLocalConstraint();
            conduit.LocalConstraint.DesignConduit = true;
            return conduit;
        }

        [Fact]
        public void ConduitsWithoutMaterialOrCatalogListAreNotDesigned()
        {
            ArrayList notifications = new ArrayList();
            MelrevikConduitValidation validation = new MelrevikConduitValidation(4, null, notifications);
            // One row of eight slots indexed by (int) shape; only the box shape gets a list.
            IList[,] catalog = new IList[1, 8];
            catalog[0, (int)ConduitShapeEnum.BoxConduitType] = new ArrayList { "600 x 600" };

            GVFConduit noMaterial = DesignedConduit(1, ConduitShapeEnum.CircularConduitType, -1, new CircularSection(0.3));
            GVFConduit circularNoList = DesignedConduit(2, ConduitShapeEnum.CircularConduitType, 0, new CircularSection(0.0));
            GVFConduit boxWithList = DesignedConduit(3, ConduitShapeEnum.BoxConduitType, 0, null);
            // The egg conduit has no material but is not marked for design, and no notification
            // names its id.
            GVFConduit notDesigned = DesignedConduit(4, ConduitShapeEnum.EggConduitType, -1, null);
            notDesigned.LocalConstraint.DesignConduit = false;

            // In a run the entered diameter of the circular pipe left undesigned is checked: zero is an
            // error, which ends the run with every notification gathered so far.
            EngineFatalErrorException error = Assert.Throws<EngineFatalErrorException>(() =>
                validation.ValidateDesignConduitShapeAndMaterialInConduitCatalog(
                    new ArrayList { noMaterial, boxWithList, notDesigned, circularNoList }, catalog, false));
            Assert.Equal(3, error.UserNotifications.Length);

            // Design is switched off for the conduit without material and for the circular one
            // without a list; the box keeps design because its shape has a list.
            Assert.False(noMaterial.LocalConstraint.DesignConduit);
            Assert.False(circularNoList.LocalConstraint.DesignConduit);
            Assert.True(boxWithList.LocalConstraint.DesignConduit);
            Assert.Equal(3, notifications.Count);

            IUserNotification material = (IUserNotification)notifications[0];
            Assert.Equal(NotificationLevel.Warning, material.Level);
            Assert.Equal(1, material.ElementId);
            Assert.Equal(MessageKeys.STMConduitMaterialNotSelected.ToString(), material.MessageKey);

            // A circular pipe can be designed, so a missing list only warns.
            IUserNotification list = (IUserNotification)notifications[1];
            Assert.Equal(NotificationLevel.Warning, list.Level);
            Assert.Equal(2, list.ElementId);
            Assert.Equal(MessageKeys.STMNoAvailableDesignPipeInPipeCatalog.ToString(), list.MessageKey);
            // The size check flags conduit 2, whose section diameter is 0; conduit 1, with a 0.3
            // section, adds no size notification.
            IUserNotification diameter = (IUserNotification)notifications[2];
            Assert.Equal(2, diameter.ElementId);
            Assert.Equal(MessageKeys.LinkValidationCircularDiameterBelowMinimum.ToString(), diameter.MessageKey);
        }

        [Fact]
        public void MissingListForAShapeThatCannotBeDesignedIsFatal()
        {
            ArrayList notifications = new ArrayList();
            MelrevikConduitValidation validation = new MelrevikConduitValidation(4, null, notifications);
            // An egg conduit with material 0 and design on, checked against a catalog where every
            // slot is null.
            GVFConduit egg = DesignedConduit(9, ConduitShapeEnum.EggConduitType, 0, null);

            // While validating, the fatal notification is only listed and the size is not checked.
            validation.ValidateDesignConduitShapeAndMaterialInConduitCatalog(new ArrayList { egg }, new IList[1, 8], true);

            IUserNotification fatal = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(NotificationLevel.FatalError, fatal.Level);
            Assert.Equal(MessageKeys.STMNoAvailableDesignPipeInPipeCatalog.ToString(), fatal.MessageKey);
            // Design is switched off even though validating mode did not throw.
            Assert.False(egg.LocalConstraint.DesignConduit);
        }
    }
}
