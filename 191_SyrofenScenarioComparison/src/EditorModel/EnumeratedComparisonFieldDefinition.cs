/*
 * Read-only enumerated column that shows a member label, treating the stored integer as a position
 * in its member array.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public partial class EnumeratedComparisonFieldDefinition : EnumeratedChoiceDomainFieldDefinition, IScenarioComparisonFieldDefinition
	{
		private IEnumeratedMember[] enumMembers;

		public string FieldName
		{
			get { return Attribute.Name; }
		}

        /// <summary>
        /// A value that is not an integer, or an integer outside 0 to Length - 1, shows as empty
        /// text. For example, with three members, 2 shows the third label and 3 shows nothing.
        /// </summary>
        public override object GetValue(int aid)
        {
            object tempval = GetValueBasic(aid);

            if (!(tempval is int))
            {
                return string.Empty;
            }

            int val = (int)tempval;

            if (val > -1 && val < EnumMembers.Length)
            {
                return EnumMembers[val].Label;
            }

            return string.Empty;

        }

		/// <summary>
		/// Values cannot be set through this definition.
		/// </summary>
		public override bool SupportsSetValues
		{
			get { return false; }
		}

		private IEnumeratedMember[] EnumMembers
		{
			get { return enumMembers; }
		}
	}
}
