/*
 * Updates junction chamber elements through two alternators that both read the physical
 * alternative. The physical one is added to Alternators and runs through the base class. The
 * headloss one is kept apart and driven here: RunPreUpdate reads its source data and RunPostUpdate
 * writes it. The writes follow the physical-to-headloss alternative map from
 * SetPhysToHeadlossAlternativeMap, which must be set before RunPostUpdate. After the data is
 * written, each local value of the set-top-to-ground flag in every physical alternative is set to
 * false.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class JunctionChamberMap : DomainElementMap
    {
        public JunctionChamberMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base((int)DomainElementType.JunctionChamberElementManager,
            (int)DomainElementType.JunctionChamberElementManager,
            dataSetType, progressIndicator){}

        /// <summary>
        /// Not added to Alternators, so the base update does not run it; RunPreUpdate and
        /// RunPostUpdate call it directly.
        /// </summary>
        private DynamicAlternator _HeadlossAlternator;
        /// <summary>
        /// Maps physical alternative IDs to headloss alternative IDs; it is passed to the headloss
        /// alternator's SetData.
        /// </summary>
        private IDictionary<int, int> _PhysToHeadlossMap;

        protected override void InitializeAlternators()
        {
            DynamicAlternator physicalAlternator = new DynamicAlternator(DataSet, 
                (int)AlternativeType.PhysicalAlternative, 
                (int)AlternativeType.PhysicalAlternative, 
                ProgressIndicator, "Transition Physical");

            physicalAlternator.AddFieldMap("Physical_GroundElevation");
            // Several junction chamber fields move to new labels here; for example, the chamber
            // diameter becomes the transition length.
            physicalAlternator.AddFieldMap("Physical_JuncChamberBottomElevation", "Physical_InvertElevation");
            physicalAlternator.AddFieldMap("Physical_JuncChamberDiameter", "Physical_TransitionLength");
            physicalAlternator.AddFieldMap("Physical_JuncChamberTopElevation", "Physical_TopElevation");

            Alternators.Add(physicalAlternator);

            // Reads from the physical alternative and writes to the headloss alternative, moving
            // headloss settings from the physical data into their own alternative.
            _HeadlossAlternator = new DynamicAlternator(DataSet,
                (int)AlternativeType.PhysicalAlternative,
                (int)AlternativeType.HeadlossAlternative,
                ProgressIndicator, "Transition Headloss");

            _HeadlossAlternator.AddFieldMap("HeadlossMethodType", "HeadlossMethod");
            _HeadlossAlternator.AddFieldMap("AbsoluteHeadlossTypeType_AbsoluteHeadloss", "AbsoluteType_AbsoluteHeadloss");
            _HeadlossAlternator.AddFieldMap("GenericHeadlossTypeType_DownstreamCoefficient", "GenericType_DownstreamHeadlossCoefficient");
            _HeadlossAlternator.AddFieldMap("GenericHeadlossTypeType_UpstreamCoefficient", "GenericType_UpstreamHeadlossCoefficient");
            _HeadlossAlternator.AddFieldMap("StandardHeadlossType_HeadlossCoefficient", "StandardType_StandardHeadlossCoefficient");

        }

        public void SetPhysToHeadlossAlternativeMap(IDictionary<int, int> map)
        {
            _PhysToHeadlossMap = map;
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            base.RunPreUpdate(dataSet);

            // Reads the headloss source values during the pre-update, from the source element type
            // and IDs.
            _HeadlossAlternator.GetData(this.SourceElementType, this.SourceIDs);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            base.RunPostUpdate(dataSet);
            
            // Writes the values read in RunPreUpdate after the base post-update has run.
            _HeadlossAlternator.SetData(this.SourceIDs, this.ElementType, this.SourceIDs, _PhysToHeadlossMap);

            // Runs last, after both alternators have written their data.
            SetTopToGroundToFalse(dataSet);
        }

        /// <summary>
        /// Visits every pair of physical alternative and junction chamber element. Only records
        /// marked local in that alternative get false.
        /// </summary>
        private void SetTopToGroundToFalse(IDomainDataSet dataSet)
        {
            HmIDCollection physAltIDs = dataSet.AlternativeManager((int)AlternativeType.PhysicalAlternative).ElementIDs();
            HmIDCollection elementIDs = dataSet.DomainElementManager((int)DomainElementType.JunctionChamberElementManager).ElementIDs();

            IAlternativeField topToGround = (IAlternativeField)dataSet.FieldManager.AlternativeField("Physical_SetTopToGroundElevation",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.JunctionChamberElementManager, 0);
            foreach (int physAltID in physAltIDs)
            {
                // Switching the active alternative points both the IsLocal check and SetValue at
                // this physical alternative.
                topToGround.ActiveAlternativeID = physAltID;
                foreach (int elementID in elementIDs)
                {
                    if (topToGround.AlternativeRecord().IsLocal(elementID))
                        ((IEditField)topToGround).SetValue(elementID, false);
                }
            }
        }

        protected override void InitializeFieldRenamers(){}
        protected override void InitializeFieldMaps(){}
    }
}
