/*
 * Base for actions whose result is a CollectionDomainFieldDefinition. It keeps the editor model
 * and domain field given at construction for subclasses, which supply the actual creation step.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using System;
using System.IO;
using System.Reflection;
using Syrofen.Support.User;

namespace Syrofen.Framework.Support.Actions
{
	public abstract class CreateStandardCollectionFieldDefinitionActionBase : ActionBase<CollectionDomainFieldDefinition, IQueryApplicationState>
	{
		public CreateStandardCollectionFieldDefinitionActionBase(string name, IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
			: base(name, queryApplicationState)
		{
			DomainEditorModel = editorModel;
			DomainField = domainField;
		}

		/// <summary>
		/// Ignores datasource. Returns the folder holding the executing assembly, taken from its
		/// code-base URI converted to a local file path.
		/// </summary>
		protected string GetPreferredPath(IDataSourceConnection datasource)
		{
			return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
		}

		protected IDomainElementEditorModel DomainEditorModel { get; private set; }
		protected IDomainField DomainField { get; private set; }
		/// <summary>
		/// Builds the definition from the application model, the numeric presentation manager and
		/// the collection table type.
		/// </summary>
		protected abstract CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, Type collectionTableType);
	}
}
