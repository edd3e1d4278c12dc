/*
 * Copies InRoads pipes from ImportProject.LinkMap into conduit elements. SetData writes the base
 * link data first. It then adds an arc polyline for curved pipes, roughness, a user-defined length
 * taken from PipeLength, material, and a catalog conduit link, followed by the conduit shape and
 * size. SetCatalogConduitLibraryID reuses or creates a catalog entry keyed by the pipe's label.
 * CreateCatalogConditElement records each new entry in ConduitLibraryMap, so later pipes with the
 * same label share it. A positive split percentage adds a two-point diversion rating curve and a
 * warning.
 */
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsPipeImporter : InRoadsLinkImporter
    {
        public InRoadsPipeImporter(InRoadsImportProject pProj, InRoadsElementProcessor processor)
            : base(pProj, processor, Syrofen.Domain.DomainElementType.ConduitElementManager)
        {
        }

        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);

            // The cast assumes each element from LinkMap is an InRoadsPipe.
            InRoadsPipe pipe = pElement as InRoadsPipe;
            if (pipe.IsArc)
            {
                // Only curved pipes get an HMIGeometry value here.
                SetValue("HMIGeometry", CurrentId, pipe.GetArcGeometry());
            }
            SetValue("Physical_ManningsN", CurrentId, pipe.Roughness);
            // Marks the length as user defined and passes PipeLength, the value BasicInitialize
            // loaded.
            SetValue("Physical_IsUserDefinedLength", CurrentId, true);
            SetValue("Physical_UserDefinedLength", CurrentId, pipe.PipeLength);
            SetValue("Physical_Material", CurrentId, pipe.Material);
            // Runs before the shape branches, which also write the conduit shape and sizes
            // directly on the element.
            SetCatalogConduitLibraryID(pipe);

            // A missing shape is imported as a circle with a diameter of Width, plus a warning.
            // The tests below compare with case, and a shape that none of them matches sets no
            // size or shape here.
            if (pipe.Shape == null)
            {
                Processor.SetValue("ConduitDiameter", CurrentId, pipe.Width);
                Processor.SetValue("ConduitShape", CurrentId, Syrofen.Framework.Support.ConduitShapeType.CircularPipeType);
                ImportProject.AddNotification((int)Syrofen.Domain.DomainElementType.ConduitElementManager, CurrentId, NotificationLevel.Warning, "ShapeTypeNotFound", "InRoads");
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_CIRCLE) || pipe.Shape.Equals(InRoadsPipe.SHAPE_CIRCULAR))
            {
                Processor.SetValue("ConduitDiameter", CurrentId, pipe.Width);
                Processor.SetValue("ConduitShape", CurrentId, Syrofen.Framework.Support.ConduitShapeType.CircularPipeType);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_ELLIPTICAL))
            {
                Processor.SetValue("ConduitRise", CurrentId, pipe.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pipe.Width);
                Processor.SetValue("ConduitShape", CurrentId, Syrofen.Framework.Support.ConduitShapeType.EllipticalPipeType);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_RECTANGULAR) || pipe.Shape.Equals(InRoadsPipe.SHAPE_RECTANGLE))
            {
                Processor.SetValue("ConduitRise", CurrentId, pipe.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pipe.Width);
                Processor.SetValue("ConduitShape", CurrentId, Syrofen.Framework.Support.ConduitShapeType.BoxPipeType);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_BOX))
            {
                Processor.SetValue("ConduitRise", CurrentId, pipe.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pipe.Width);
                Processor.SetValue("ConduitShape", CurrentId, Syrofen.Framework.Support.ConduitShapeType.BoxPipeType);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_PIPE_ARCH))
            {
                Processor.SetValue("ConduitRise", CurrentId, pipe.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pipe.Width);
                Processor.SetValue("ConduitShape", CurrentId, Syrofen.Framework.Support.ConduitShapeType.PipeArchType);
            }

            // A positive split becomes a curve through (0, 0) and (100, split). With a split of
            // 30, a system flow of 100 diverts 30.
            if (pipe.SplitPercentage > 0.0)
            {
                ICollectionFieldListManager divRatingCurve = Processor.GetValue("DiversionRatingCurve", CurrentId) as ICollectionFieldListManager;
                int rowNum1;
                int rowNum2;

                IEditField field1 = divRatingCurve.Field("DiversionRatingCurve_SystemFlow") as IEditField;
                IEditField field2 = divRatingCurve.Field("DiversionRatingCurve_DivertedFlow") as IEditField;
                rowNum1 = divRatingCurve.Add();
                field1.SetValue(rowNum1, 0.0);
                field2.SetValue(rowNum1, 0.0);
                rowNum2 = divRatingCurve.Add();
                field1.SetValue(rowNum2, 100.0);
                field2.SetValue(rowNum2, pipe.SplitPercentage);
                // The curve is written back to the element after both rows are filled.
                SetValue("DiversionRatingCurve", CurrentId, divRatingCurve);
                ImportProject.AddNotification((int)Syrofen.Domain.DomainElementType.ConduitElementManager, CurrentId, NotificationLevel.Warning, "InRoadsDiversionLinkImported", "InRoads");
            }

        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return ImportProject.LinkMap.GetEnumerator();
        }

        protected override string StatusFieldName
        {
            get { return "Design_DesignConduit"; }
        }

        /// <summary>
        /// Called from SetData: the pipe becomes a catalog conduit of
        /// the catalog entry named by its catalog label (InRoadsPipe.BuildCatalogConduitLabel), taken
        /// from the conduit library map (the structures library's, or one an earlier pipe made) or
        /// made for it. A pipe with no shape gets no entry (it is imported as a user-defined circle).
        /// </summary>
        protected void SetCatalogConduitLibraryID(InRoadsPipe pipe)
        {
            if (pipe.Shape == null)
            {
                return;
            }

            string label = pipe.BuildCatalogConduitLabel();
            int catalogConduitId;
            // Reusing an existing id keeps one catalog entry for each distinct label.
            if (ImportProject.ConduitLibraryMap.Contains(label))
            {
                catalogConduitId = (int)ImportProject.ConduitLibraryMap[label];
            }
            else
            {
                catalogConduitId = CreateCatalogConditElement(pipe, label);
            }

            // 1: a catalog conduit (the conduit type's members: user defined 0, catalog conduit 1).
            SetValue("ConduitType", CurrentId, 1);
            SetValue("CatalogPipeType_CatalogPipeID", CurrentId, catalogConduitId);
        }

        /// <summary>
        /// Creates a support element named by the label and marks it available for design. Material
        /// is set only when it is non-empty, and Manning's n comes from Roughness.
        /// </summary>
        private int CreateCatalogConditElement(InRoadsPipe pipe, string label)
        {
            int rowNum = Processor.CreateSupportElement(SupportElementType.CatalogConduitElementManager, label);
            Processor.SetSupportValue("CatalogConduit_AvailableForDesign", rowNum, true);

            if (!String.IsNullOrEmpty(pipe.Material))
            {
                Processor.SetSupportValue("CatalogConduit_Material", rowNum, pipe.Material);
            }

            Processor.SetSupportValue("ConstantRoughnessType_ManningsN", rowNum, pipe.Roughness);

            // Shape must not be null here, or Equals throws. Only the spellings listed below
            // are matched, and other shapes leave the catalog entry without size or shape.
            if (pipe.Shape.Equals(InRoadsPipe.SHAPE_CIRCLE) || pipe.Shape.Equals(InRoadsPipe.SHAPE_CIRCULAR))
            {
                Processor.SetSupportValue("CatalogConduitDiameter", rowNum, pipe.Width);
                Processor.SetSupportValue("CatalogConduitShape", rowNum, CatalogConduitShapeEnum.CircularPipe);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_ELLIPTICAL))
            {
                Processor.SetSupportValue("CatalogConduitRise", rowNum, pipe.Height);
                Processor.SetSupportValue("CatalogConduitSpan", rowNum, pipe.Width);
                Processor.SetSupportValue("CatalogConduitShape", rowNum, CatalogConduitShapeEnum.Ellipse);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_RECTANGULAR) || pipe.Shape.Equals(InRoadsPipe.SHAPE_RECTANGLE))
            {
                Processor.SetSupportValue("CatalogConduitRise", rowNum, pipe.Height);
                Processor.SetSupportValue("CatalogConduitSpan", rowNum, pipe.Width);
                Processor.SetSupportValue("CatalogConduitShape", rowNum, CatalogConduitShapeEnum.Box);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_BOX))
            {
                Processor.SetSupportValue("CatalogConduitRise", rowNum, pipe.Height);
                Processor.SetSupportValue("CatalogConduitSpan", rowNum, pipe.Width);
                Processor.SetSupportValue("CatalogConduitShape", rowNum, CatalogConduitShapeEnum.Box);
            }
            else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_PIPE_ARCH))
            {
                Processor.SetSupportValue("CatalogConduitRise", rowNum, pipe.Height);
                Processor.SetSupportValue("CatalogConduitSpan", rowNum, pipe.Width);
                Processor.SetSupportValue("CatalogConduitShape", rowNum, CatalogConduitShapeEnum.PipeArch);
            }
            // Recording the new row under its label lets the Contains check in
            // SetCatalogConduitLibraryID find it for the next pipe. That check also keeps this Add
            // from meeting a duplicate key.
            ImportProject.ConduitLibraryMap.Add(label, rowNum);
            return rowNum;
        }

    }
}
