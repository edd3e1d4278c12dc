/*
 * Manages the list of ProjectPropertiesElement objects and exposes their six properties as edit
 * fields through ObjectListAttributeModel. SupportedFields builds a new collection of the six
 * fields on every call, each bound by name to the matching element property. CurrentElement treats
 * the last element in the list as the active one.
 */
using System;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
	public class ProjectPropertiesManager : ObjectListManagerBase
	{
		#region Construction

		public ProjectPropertiesManager()
		{
		}

		public override FieldCollection SupportedFields()
		{
			FieldCollection fields = new FieldCollection();

			fields.Add(NewEngineerField());
			fields.Add(NewCompanyField());
			fields.Add(NewCompanyLogoField());
			fields.Add(NewNotesField());
			fields.Add(NewDateField());
			fields.Add(NewFilenameField());

			return fields;
		}

		public override Type ElementType
		{
			get 
			{ 
				return typeof(ProjectPropertiesElement);
			}
		}

		/// <summary>
		/// The current ProjectPropertiesElement.
		/// </summary>
		public ProjectPropertiesElement CurrentElement
		{
			// Indexes Count - 1, so the list needs at least one element before this is read.
			get { return (ProjectPropertiesElement)base.Elements()[base.Count - 1]; }
		}

		protected override object NewElement(object[] arrayArgs)
		{
			return new ProjectPropertiesElement();
		}


		#endregion

		#region Attribute Fields

		private IField NewEngineerField()
		{
			// Each string field uses the formatter name "none", no unit, and an empty string as
			// its default.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ProjectEngineer", typeof(String), "none", Unit.None, null, "fmProjectEngineer", null, null, ""), this, "ProjectEngineer");
		}
		private IField NewCompanyField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ProjectCompany", typeof(String), "none", Unit.None, null, "fmProjectCompany", null, null, ""), this, "ProjectCompany");
		}
		private IField NewCompanyLogoField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("CompanyLogo", typeof(String), "none", Unit.None, null, "fmCompanyLogo", null, null, ""), this, "CompanyLogo");
		}
		private IField NewNotesField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ProjectNotes", typeof(String), "none", Unit.None, null, "fmProjectNotes", null, null, ""), this, "ProjectNotes");
		}
		private IField NewDateField()
		{
			// The date field's default is new DateTime(), which matches an element whose date was
			// never set.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ProjectDate", typeof(DateTime), "none", Unit.None, null, "fmProjectDate", null, null, new DateTime()), this, "ProjectDate");
		}
		private IField NewFilenameField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ProjectFilename", typeof(String), "none", Unit.None, null, "fmProjectFileName", null, null, ""), this, "ProjectFilename");
		}
		#endregion
	}
}
