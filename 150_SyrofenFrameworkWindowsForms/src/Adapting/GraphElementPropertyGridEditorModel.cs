/*
 * Adapts a GraphElementManager for display in a property grid. The constructor passes the manager
 * to the list-manager base under the "Graphs" key, stores the position, and then builds one
 * DomainFieldDefinition for each field the manager supports. FilteredFieldDefinitions returns that
 * full list without filtering it.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	[TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	internal class GraphElementPropertyGridEditorModel : ListManagerEditorModelBase, IGraphElementPropertyGridEditorModel
	{
		public GraphElementPropertyGridEditorModel(GraphElementManager graphManager, int position) : base(graphManager, "Graphs", null)
		{
			Position = position;
			InitializeFieldDefinitions();
		}

		/// <summary>
		/// Empty override point: the id is ignored here, and subclasses may react to it.
		/// </summary>
		public virtual void UpdateElementID(int id)
		{
		}

		public System.Collections.IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}

        protected override string LabelKey
        {
            get
            {
                return "GraphElement";
            }
        }

		public override int ElementTypeID
		{
			get
			{
				// Fixed element type id of zero for graph elements.
				return 0;
			}
		}

		/// <summary>
		/// Extracts the supported fields from the GraphElementManager and packages
		/// them up as DomainFieldDefinitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// The cast assumes ListManager holds the GraphElementManager given to the base
			// constructor, so any other manager type throws here.
			FieldCollection Fields = ((GraphElementManager)ListManager).SupportedFields();
			// Clearing first keeps a repeated call from appending duplicate definitions.
			FieldDefinitions.Clear();

			for (int i = 0; i < Fields.Count; i++)
				FieldDefinitions.Add(new DomainFieldDefinition(this, Fields[i], Fields[i].Name, null));
		}
	}
}
