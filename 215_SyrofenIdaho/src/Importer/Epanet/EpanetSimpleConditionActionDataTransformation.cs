/*
 * Maps an EPANET simple control to the ID already assigned to its imported condition or action
 * element. It finds the control's position in the CONTROLS section list. It then rebuilds the
 * generated source ID from the section name, the control's link ID and that position.
 */
using System.Collections;
using System.Globalization;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Epanet
{
	public class EpanetSimpleConditionActionDataTransformation : DataTransformationBase
	{
		public EpanetSimpleConditionActionDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			EpanetImporterDataSource ds = (EpanetImporterDataSource)m_importer.ImporterDataSource;

			ControlsItem item = (ControlsItem)ds.GetSectionItem("CONTROLS", context.OldElementID);

			IList controlsSectionList = ds.GetValuesForSection("CONTROLS");

			// Zero-based position, found by reference comparison: for a list a, b, c and item b it
			// is 1. An item not in the list leaves it equal to Count.
			int num = 0;
			if (0 < controlsSectionList.Count)
			{
				while (controlsSectionList[num] != item)
				{
					num++;
					if (num >= controlsSectionList.Count)
						break;
				}
			}

			string controlSourceSection;
			if (m_field.Name.Equals("IdahoControl_ControlCondition"))
				controlSourceSection = "IdahoControlCondition";
			else
				controlSourceSection = "IdahoControlAction";

			return m_importer.GetAssignedIDForSourceID(ControlsIDGenerator.GetControlID(controlSourceSection, item.LinkID,
				num.ToString(CultureInfo.InvariantCulture)));

		}
	}
}
