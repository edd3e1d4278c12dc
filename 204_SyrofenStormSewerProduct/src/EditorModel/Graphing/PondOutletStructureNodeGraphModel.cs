/*
 * Builds rating-curve graph series for a pond outlet structure, one series per tailwater elevation
 * in the engine results. InitializeGraphModel first resolves the id it is given. A composite
 * outlet id is used directly, while a pond id is swapped for the id of the outlet structure it
 * references. It then opens an output reader chosen by that structure's modeling element type and
 * reads the tailwater elevations. For each elevation it loads a rating curve, wraps it in a curve
 * table model to get graph field definitions, and adds a labelled series, showing a progress form
 * while it works. HasGraphResults is a separate check that the rating curve result field holds
 * results for a scenario.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
    public class PondOutletStructureNodeGraphModel : GraphModelBase
    {
        /// <summary>
        /// Numeric type codes compared against the data set's element type and modeling element
        /// type lookups below.
        /// </summary>
        private const int PondCompositeOutletDomainElementTypeId = 3;
        private const int PondDomainElementTypeId = 8;
        private const ModelingElementType CulvertElementType = (ModelingElementType)3;
        private const ModelingElementType CompositeOutletElementType = (ModelingElementType)4;
        private const StandardNumericFormatters TailwaterElevationFormatter = (StandardNumericFormatters)14;
        private const ChartType SeriesChartType = 0;

        public PondOutletStructureNodeGraphModel(NumericPresentationManager anpm)
            : base(anpm)
        {
            // Point sorting in the base model is switched off for the series this model adds.
            SortPoints = false;
        }

        /// <summary>
        /// Returns false with no series added when the resolved structure has no results, a pond
        /// references no structure, or the reader finds no tailwater elevations; otherwise returns
        /// true after adding one series per elevation.
        /// </summary>
        public bool InitializeGraphModel(int aintId, IDomainDataSet adataset, object ownerWindow)
        {
            IDomainElementManager domainManager = adataset.DomainElementManager(PondDomainElementTypeId);
            IResultTimeVariantField field = domainManager.ResultField("CompositeStructureRatingCurve", 
                "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;

            // Ids may arrive negative: the absolute value is used for the type lookup, while the
            // signed id is passed to the results check.
            var type = adataset.DomainElementTypeID(Math.Abs(aintId));

            if (type == PondCompositeOutletDomainElementTypeId)
            {
                if (!field.HasResults(aintId))
                {
                    return false;
                }
            }
            else if (type == PondDomainElementTypeId)
            {
                // For a pond, the value of the field that refers to its composite outlet structure
                // replaces aintId, so every later call works on the structure rather than the
                // pond.
                ReferenceField structure = new DomainReferenceField(
                    adataset.FieldManager.DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical", "PondOutletStructure") as IEditField);
                int intValue = (int) structure.GetValue(aintId);
                aintId = intValue;
                // A referenced id that exists but has no results stops here, and an id of 0 means
                // the pond has no structure; a positive id not found in the data set passes both
                // checks.
                if (aintId > 0 && adataset.Exists(aintId) && !field.HasResults(aintId))
                {
                    return false;
                }
                if (aintId == 0)
                {
                    return false;
                }
            }

            // The reader is chosen by the modeling element type of the resolved id and is closed
            // in the outer finally for that same id.
            IEqtOutputReader outputReader = NewOutputReader(adataset, aintId);

            try
            {
                double[] twElevations = outputReader.GetTWElevations(aintId);
                if (twElevations.Length == 0)
                {
                    return false;
                }
                int headwaterCount = outputReader.GetHeadwaterCount(aintId);
                // Formatter that converts each tailwater elevation, read in feet, into display
                // units for the series labels.
                NumericFormatter lengthFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(TailwaterElevationFormatter)];

                IList structuresList = new ArrayList(headwaterCount * 2);

                // Becomes true once the first curve's field definitions are set on this model;
                // later curves hand their own definitions only to their series.
                bool initializingFieldDefs = false;
                GenericProcessInProgress progressInstance =
                   new GenericProcessInProgress("OutletStructureResults", 
                       TextManager.Current["OutletStructureResultsGraph"], false);
                EyeCandyProgressForm progressForm = new EyeCandyProgressForm(progressInstance, ownerWindow);
                try
                {
                    FormLibrary.Show(progressForm, ownerWindow);

                    progressInstance.ProgressDescription = TextManager.Current["CompositeStructureRatingCurve_TailwaterElevation"];
                    progressInstance.ProgressValue = 0;
                    for (int i = 0; i < twElevations.Length; i++)
                    {
                        // Progress comes from the loop index, so with 4 elevations it reports the
                        // percentages for 0, 1, 2 and 3 out of 4 before each curve is read.
                        progressInstance.ProgressValue = MathLibrary.ComputePercentage(i, twElevations.Length);
                        progressInstance.ProgressDescription = TextManager.Current["OutletStructureResultsGraphProgress", progressInstance.ProgressValue.ToString()];

                        // Rating curve for tailwater index i; the series created below uses the
                        // same index as its id.
                        ICollectionFieldListManager collectionField = outputReader.GetRatingCurve(aintId, i);

                        // The model name carries the index in invariant culture, so each curve
                        // gets a distinct name that does not depend on culture.
                        EqtwCurveCollectionTableEditorModel structureModel = 
                            new EqtwCurveCollectionTableEditorModel(collectionField, 
                            "EqtwCurveCollectionTableEditorModel" + i.ToString(CultureInfo.InvariantCulture), NumericPresentationManager,
                            new CollectionEventArgs(null));

                        IGraphFieldDefinition[] defs = structureModel.GetEqtCurveGraphFieldDefinitions(this);

                        if (!initializingFieldDefs)
                        {
                            SetFieldDefinitions(defs);
                            initializingFieldDefs = true;
                        }

                        // Label shows the elevation converted from feet into the formatter's
                        // display unit, followed by that unit's label.
                        string structureSeriesLabel =
                            TextManager.Current["OutletStructureTWSeriesLabel",
                                lengthFormatter.StringFromDoubleUnit(twElevations[i], Unit.Feet),
                                lengthFormatter.DisplayUnit.Label];

                        GraphSeriesModel model =
                            new GraphSeriesModel(i, structureSeriesLabel, SeriesChartType, defs);

                        GraphSeriesModels.Add(model);
                    }
                }
                finally
                {
                    // Closes every form held by the form manager, which also takes down the
                    // progress form when reading a curve throws.
                    FormManager.Current.CloseAll();
                }
            }
            finally
            {
                outputReader.Close(aintId);
            }

            return true;
        }

        /// <summary>
        /// Unlike InitializeGraphModel, this looks the result field up through the data set's field
        /// manager and checks it against the given scenario id.
        /// </summary>
        public bool HasGraphResults(int aintScenarioId, IDomainDataSet adataset)
        {
            IResultTimeVariantField field = 
                adataset.FieldManager.ResultField("CompositeStructureRatingCurve", 
                "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
            return field.HasResults(aintScenarioId);
        }

        /// <summary>
        /// Returns a culvert or composite structure reader depending on the modeling element type
        /// of the absolute id; for any other type the result stays null.
        /// </summary>
        private IEqtOutputReader NewOutputReader(IDomainDataSet domainDataSet, int aintId)
        {
            IEqtOutputReader outputReader = null;
            switch (domainDataSet.ModelingElementType(Math.Abs(aintId)))
            {
                case CulvertElementType:
                    outputReader = new CulvertEqtOutputReader(domainDataSet);
                    break;

                case CompositeOutletElementType:
                    outputReader = new CompositeStructureEqtOutputReader(domainDataSet);
                    break;
            }
            return outputReader;
        }
    }
}
