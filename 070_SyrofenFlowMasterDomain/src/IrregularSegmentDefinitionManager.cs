/*
 * Manages the list of IrregularSegmentDefinitionElement objects for an irregular section and
 * exposes their four properties as edit fields. It keeps the IrregularSectionDefinitionManager
 * passed in, whose station count bounds the default station range a segment receives.
 * SetDefaultValueForStartStation fills a segment's start and end indices from its neighbours and
 * from that station list. Unlike the section manager, SupportedFields builds a new field
 * collection on every call.
 */
using System;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Domain
{
	public class IrregularSegmentDefinitionManager : ObjectListManagerBase
	{
        #region Private variables

        IrregularSectionDefinitionManager m_IrregularSectionDefinitionManager;

        #endregion

        #region Construction

        /// <summary>
        /// aStationsMgr is stored as given. SetDefaultValueForStartStation reads its Elements, so
        /// it must be non-null before that method runs.
        /// </summary>
        public IrregularSegmentDefinitionManager(IrregularSectionDefinitionManager aStationsMgr)
		{
            m_IrregularSectionDefinitionManager = aStationsMgr;
		}

		public override FieldCollection SupportedFields()
		{
			FieldCollection fields = new FieldCollection();

            fields.Add(NewStartingStationField());
            fields.Add(NewEndingStationField());
			fields.Add(NewRoughnessCoefficientField());
            fields.Add(NewRoughnessHeightField());

			return fields;

		}

        public override Type ElementType
        {
            get
            {
                return typeof(IrregularSegmentDefinitionElement);
            }
        }

		protected override object NewElement(object[] arrayArgs)
		{
			return new IrregularSegmentDefinitionElement();
        }

		#endregion

        #region Attribute Fields

        private IEditField NewStartingStationField()
        {
            // Only the starting station field carries a validator, a choice validator built from a
            // null delegate.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("StartingStation", typeof(Int32), null, Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "fmStartStation"), this, "StartingStation");
        }

        private IEditField NewEndingStationField()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("EndingStation", typeof(Int32), "EndingStation", Unit.None, null, "fmEndStation"), this, "EndingStation");
        }

        private IEditField NewRoughnessCoefficientField()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness1), Unit.UnitlessUnit, null, "fmRoughnessCoefficient"), this, "RoughnessCoefficient");
        }

        private IEditField NewRoughnessHeightField()
        {
            // Unlike the unitless roughness coefficient, roughness height is a length in feet.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessHeight", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeight1), Unit.Feet, null, "roughness_darcyweisbach", "RoughnessHeight", null, null), this, "RoughnessHeight");
        }

        #endregion

        #region Methods

        [ExcludeFromCodeCoverage]
        private void SetDefaultValueForStartStation(ObjectAttributeModelBase aolam, int aPos)
        {
            ArrayList al = (ArrayList)base.Elements();
            ArrayList alStation = (ArrayList)m_IrregularSectionDefinitionManager.Elements();
            int NumberOfStations = alStation.Count;
            int alLength = al.Count;

            if (aPos == 0)
            {
                ((IrregularSegmentDefinitionElement)al[0]).StartingStation = 0;
                ((IrregularSegmentDefinitionElement)al[0]).EndingStation = alStation.Count - 1; // -1 because index is zero based
                return;
            }

            if (aPos < (alLength - 1))
            {
                ((IrregularSegmentDefinitionElement)al[aPos]).StartingStation = ((IrregularSegmentDefinitionElement)al[aPos - 1]).StartingStation + 1;
                ((IrregularSegmentDefinitionElement)al[aPos]).EndingStation = ((IrregularSegmentDefinitionElement)al[aPos + 1]).StartingStation;
            }
            else if (aPos == (alLength - 1))
            {
                ((IrregularSegmentDefinitionElement)al[aPos]).StartingStation = ((IrregularSegmentDefinitionElement)al[aPos - 1]).StartingStation + 1;
                ((IrregularSegmentDefinitionElement)al[aPos]).EndingStation = alStation.Count - 1;
            }
        }

        #endregion
    }
}
