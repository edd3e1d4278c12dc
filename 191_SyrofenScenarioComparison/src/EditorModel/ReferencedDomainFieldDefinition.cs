/*
 * Read-only column for a referenced-element field that shows the referenced element as its id plus
 * label instead of a raw id. The name gets the active alternative id appended, so the two scenario
 * columns of a pair get different names, while FieldName keeps the bare attribute name used for
 * difference lookups.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel {
	public class ReferencedDomainFieldDefinition : DomainFieldDefinition, IScenarioComparisonFieldDefinition {
		#region Properties...

		public string FieldName {
			get { return Attribute.Name; }
		}

		protected IField LabelField {
			get { return labelField; }
		}

		#endregion

		#region Fields...

		private IField labelField;

		#endregion

		#region Constructors...

		public ReferencedDomainFieldDefinition(IElementEditorModel editorModel, IField field, IField labelField)
			: base(editorModel, field, field.Name + (field is Syrofen.Domain.IAlternativeField ? ((Syrofen.Domain.IAlternativeField)field).ActiveAlternativeID.ToString() : string.Empty), null) {
			this.labelField = labelField;
		}

		#endregion

		#region Methods...

		/// <summary>
		/// A missing reference shows as an empty string; otherwise the referenced id and its label
		/// are formatted with the same text resource used for row labels.
		/// </summary>
		public override object GetValue(int aid) {
			object objRefId = GetAttributeValue(aid);
			if (objRefId == null) {
				return string.Empty;
			}
			int refId = (int)objRefId;
			string refLabel = (string)LabelField.GetValue(refId);
			return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", new string[] { refId.ToString(), refLabel }];
		}

		public override bool SupportsSetValues {
			get { return false; }
		}

		#endregion
	}
}
