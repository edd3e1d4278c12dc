/*
 * Editor model that shows an interpolation tool element as a set of bound form fields, validates
 * it and runs it. The constructor stores the project and has the element check its downstream
 * pipe. InitializeFieldDefinitions then binds sixteen fields to element properties. Their
 * read-only delegates, choice delegates and ValueSet handlers read other fields' current values,
 * so which fields are editable and which choices appear follow the user's edits. Validate joins
 * two private checks, each of which returns null when it finds nothing, and the Interpolate
 * methods forward to the element and return its status manager. Two choice delegates also reset
 * the element's node or pipe IDs to 0, or to a valid pick, while they build their lists.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

using Syrofen.StormSewer.Support.Tools;
namespace Syrofen.StormSewer.EditorModel.Tools
{
	/// <summary>
	/// Works on a single InterpolationToolElement passed as aoElement. Most members cast Element to
	/// that type, so any other element type fails the first time one of them is used.
	/// </summary>
	public class InterpolationToolEditorModel : SingleElementEditorModelBase
	{
        /// <summary>
        /// Supplies element existence checks, element managers, scenarios and identifier display
        /// options to the choice lists. It is only assigned in the constructor.
        /// </summary>
        private IDomainProject m_project;
		/// <summary>
		/// Requires aoElement to be an InterpolationToolElement. Otherwise the as-cast below yields
		/// null and the ValidateDownstreamPipe call throws a NullReferenceException.
		/// </summary>
		public InterpolationToolEditorModel( object aoElement, IDomainProject project )
            : base( "InterpolationToolEditorModel", aoElement )
		{
            m_project = project;
			// Ensure that the downstream pipe of the tool is valid.
			(Element as InterpolationToolElement).ValidateDownstreamPipe();

		}
		/// <summary>
		/// Disposes the wrapped element before the base disposal. The null check skips that step
		/// when no element is set.
		/// </summary>
		public override void Dispose()
		{
			if (Element != null)
			{
				InterpolationElement.Dispose();
			}
			base.Dispose();
		}

		/// <summary>
		/// Assigns the scenario label first and only then asks the element to reset its alternative
		/// label, so the reset runs after the new label is in place.
		/// </summary>
		public void ResetAlternativeLabel(string scenarioLabel)
		{
			(Element as InterpolationToolElement).ScenarioLabel = scenarioLabel;
			(Element as InterpolationToolElement).ResetAlternativeLabel();
		}

		/// <summary>
		/// Both interpolation entry points pass the caller's progress indicator to the element and
		/// return its status manager unchanged. Validate is not called here.
		/// </summary>
		public IStatusManager InterpolateExistingPath(IProgressIndicator progressIndicator)
		{
            return (Element as InterpolationToolElement).InterpolateExistingPath(progressIndicator);
		}
		public IStatusManager InterpolateNewPath(IProgressIndicator progressIndicator)
		{
            return (Element as InterpolationToolElement).InterpolateNewPath(progressIndicator);
		}

		/// <summary>
		/// Returns null only when both checks pass; otherwise it returns their messages joined,
		/// with the common-settings messages first.
		/// </summary>
		public override string Validate() 
		{
			
            InterpolationToolElement e = (InterpolationToolElement)Element;
			string invalidText = ValidateCommonSettings(e);
			// Concatenating null onto a string leaves the string unchanged. If the common check
			// returns text A and the layout check returns null, the result is just A. If the
			// common check returns null, the layout result is returned as it is, possibly null.
			if (invalidText != null)
			{
				invalidText += ValidateNewElementLayout(e);
			}
			else
			{
				invalidText = ValidateNewElementLayout(e);
			}
			return invalidText;
		}
		
		
		/// <summary>
		/// Creates the bound fields in a fixed order, and the numbered comments give each field's
		/// position in FieldDefinitions. Each block configures the entry it has just added through
		/// FieldDefinitions[Count-1], so a block's settings must stay directly after its own Add.
		/// </summary>
		protected override void InitializeFieldDefinitions() 
		{
			// 0
            IAttributeDefinition ad;
            IField fld;
            // The layout type is an int chosen from the list that GetLayoutTypes builds from
            // LayoutTypeEnum. PickOnly and the Key/Value members below set how that choice list is
            // shown and stored.
            ad = new DisconnectedAttributeDefinition("LayoutType",
                                     typeof(int),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_LayoutType",
                                     string.Empty,
                                     string.Empty,
                                     0);

            // Ties the field to the Element property named by the third argument.
            fld = new ObjectAttributeModel(ad, Element, "LayoutType");

			//HMI.ToolDefinition.LayoutType
			FieldDefinitions.Add(
				new ChoiceFieldDefinition( 
				this, fld, fld.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(GetLayoutTypes);

			// 1
            ad = new DisconnectedAttributeDefinition("UpstreamNodeID",
                                     typeof(int),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_UpstreamNodeID",
                                     string.Empty,
                                     string.Empty,
                                     0);

            // Upstream node choices come from GetNodes, which also sets this field to 0 when the
            // chosen node is not in the active topology.
            fld = new ObjectAttributeModel(ad, Element, "UpstreamNodeID");

            //HMI.ToolDefinition.UpstreamNodeID
			FieldDefinitions.Add(
				new ChoiceFieldDefinition( 
				this, fld, fld.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(GetNodes);

			// 2
            ad = new DisconnectedAttributeDefinition("DownstreamNodeID",
                                     typeof(int),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_DownstreamNodeID",
                                     string.Empty,
                                     string.Empty,
                                     0);

            // The downstream node shares GetNodes with the upstream field, so both follow the same
            // active-topology rule.
            fld = new ObjectAttributeModel(ad, Element, "DownstreamNodeID");

            //HMI.ToolDefinition.DownstreamNodeID
			FieldDefinitions.Add(
				new ChoiceFieldDefinition( 
				this, fld, fld.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(GetNodes);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(DownstreamNodeID_ValueSet);
			

			// 3
            ad = new DisconnectedAttributeDefinition("DownstreamPipeID",
                                     typeof(int),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_DownstreamPipeID",
                                     string.Empty,
                                     string.Empty,
                                     0);

            // The pipe list depends on the upstream field's current value. GetDownstreamPipes may
            // rewrite DownstreamPipeID on the element while it builds that list.
            fld = new ObjectAttributeModel(ad, Element, "DownstreamPipeID");

            // HMI.ToolDefinition.DownstreamPipeID
			FieldDefinitions.Add(
				new ChoiceFieldDefinition( 
				this, fld, fld.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(GetDownstreamPipes);


			// 4 
            ad = new DisconnectedAttributeDefinition("CreateNewScenario",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_CreateNewScenario",
                                     string.Empty,
                                     string.Empty,
                                     true);

            // Changing the create-scenario flag resets the alternative label. Through
            // CreateScenarioReadOnly and OverridAalternativeReadOnly, it also switches fields 5 to
            // 8 between editable and read-only.
            fld = new ObjectAttributeModel(ad, Element, "CreateNewScenario");

			//HMI.ToolDefinition.CreateNewScenario,
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition( 
				this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(OverrideAlternativeLabel_ValueSet);

			// 5
            ad = new DisconnectedAttributeDefinition("ParentScenarioID",
                                     typeof(int),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_ParentScenarioID",
                                     string.Empty,
                                     string.Empty,
                                     -1);

            // The parent scenario is picked from GetScenarios. Its first entry has ID -1 for the
            // current scenario, the same value passed last when this field is defined.
            fld = new ObjectAttributeModel(ad, Element, "ParentScenarioID");

			//HMI.ToolDefinition.ParentScenarioID,
			FieldDefinitions.Add(
				new ChoiceFieldDefinition( 
				this, fld, fld.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(GetScenarios);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(CreateScenarioReadOnly);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(OverrideAlternativeLabel_ValueSet);

			// 6
            ad = new DisconnectedAttributeDefinition("ScenarioLabel",
                                     typeof(string),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_ScenarioLabel",
                                     string.Empty,
                                     string.Empty,
                                     string.Empty);

            // Free-text scenario label, editable only while CreateNewScenario is true. Each edit
            // also triggers the alternative-label reset.
            fld = new ObjectAttributeModel(ad, Element, "ScenarioLabel");

            //HMI.ToolDefinition.ScenarioLabel
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(CreateScenarioReadOnly);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(OverrideAlternativeLabel_ValueSet);

			// 7
            ad = new DisconnectedAttributeDefinition("OverrideAlternativeLabel",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_OverrideAlternativeLabel",
                                     string.Empty,
                                     string.Empty,
                                     false);

            // The override flag follows the same create-scenario rule. Its value, together with
            // CreateNewScenario, decides whether field 8 is editable.
            fld = new ObjectAttributeModel(ad, Element, "OverrideAlternativeLabel");

			// HMI.ToolDefinition.OverrideAlternativeLabel
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(CreateScenarioReadOnly);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(OverrideAlternativeLabel_ValueSet);

			// 8
            ad = new DisconnectedAttributeDefinition("AlternativeLabel",
                                     typeof(string),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_AlternativeLabel",
                                     string.Empty,
                                     string.Empty,
                                     string.Empty);

            // The alternative label has no ValueSet handler, so typing in it does not trigger the
            // reset that fields 4 to 7 trigger.
            fld = new ObjectAttributeModel(ad, Element, "AlternativeLabel");


			// HMI.ToolDefinition.AlternativeLabel
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(OverridAalternativeReadOnly);

			// 9
            ad = new DisconnectedAttributeDefinition("IsUsingDeltaX",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_IsUsingDeltaX",
                                     string.Empty,
                                     string.Empty,
                                     false);

            // IsUsingDeltaX decides which of DeltaX and NumberOfNodes ValidateNewElementLayout
            // checks.
            fld = new ObjectAttributeModel(ad, Element, "IsUsingDeltaX");

			// HMI.ToolDefinition.IsUsingDeltaX
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));

			// 10
            ad = new DisconnectedAttributeDefinition("DeltaX",
                                     typeof(double),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_DeltaX",
                                     string.Empty,
                                     string.Empty,
                                     1);

            // When LayoutType is 1 and IsUsingDeltaX is set, validation rejects a DeltaX that is
            // not above 0.
            fld = new ObjectAttributeModel(ad, Element, "DeltaX");

			// HMI.ToolDefinition.DeltaX
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
				this, fld, fld.Name));

			// 11
            ad = new DisconnectedAttributeDefinition("NumberOfNodes",
                                     typeof(int),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_NumberOfNodes",
                                     string.Empty,
                                     string.Empty,
                                     1);

            // When LayoutType is 1 and IsUsingDeltaX is clear, validation rejects a NumberOfNodes
            // below 1.
            fld = new ObjectAttributeModel(ad, Element, "NumberOfNodes");


			// HMI.ToolDefinition.NumberOfNodes
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));

			// 12
            ad = new DisconnectedAttributeDefinition("InterpolateGroundElevation",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_InterpolateGroundElevation",
                                     string.Empty,
                                     string.Empty,
                                     true);

            // Fields 12 to 14 share HandleExistingPathReadOnly, so they are read-only while the
            // layout type is LayoutNewElements.
            fld = new ObjectAttributeModel(ad, Element, "InterpolateGroundElevation");

			// HMI.ToolDefinition.InterpolateGroundElevation
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleExistingPathReadOnly);
			
			// 13
            ad = new DisconnectedAttributeDefinition("InterpolateInvertElevation",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_InterpolateInvertElevation",
                                     string.Empty,
                                     string.Empty,
                                     true);

            fld = new ObjectAttributeModel(ad, Element, "InterpolateInvertElevation");

            // HMI.ToolDefinition.InterpolateInvertElevation
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleExistingPathReadOnly);

			// 14
            ad = new DisconnectedAttributeDefinition("OverwritePipeProperties",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_OverwritePipeProperties",
                                     string.Empty,
                                     string.Empty,
                                     true);

            fld = new ObjectAttributeModel(ad, Element, "OverwritePipeProperties");


            // HMI.ToolDefinition.OverwritePipeProperties
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleExistingPathReadOnly);

			// 15
            ad = new DisconnectedAttributeDefinition("Summarize",
                                     typeof(bool),
                                     string.Empty,
                                     Unit.None,
                                     ChoiceValidaterFactory.Current.None(),
                                     "InterpolationTool_Summarize",
                                     string.Empty,
                                     string.Empty,
                                     true);

            // Summarize is a plain bound field with no read-only rule and no ValueSet handler.
            fld = new ObjectAttributeModel(ad, Element, "Summarize");

            // HMI.ToolDefinition.Summarize
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, fld, fld.Name));
        }

        /// <summary>
        /// Builds a new array of twelve property names each time it is read. Each name is also one
        /// used in a field binding above.
        /// </summary>
        protected override string[] ElementProperties
		{
			get
			{
				return new string[]
				{
					"LayoutType",
					"UpstreamNodeID",
					"DownstreamNodeID",
					"ParentScenarioID",
					"ScenarioLabel",
					"AlternativeLabel",
					"IsUsingDeltaX",
					"DeltaX",
					"NumberOfNodes",
					"InterpolateGroundElevation",
					"InterpolateInvertElevation",
					"OverwritePipeProperties"
				};
			}
		}

        #region Interpolator Helpers

        /// <summary>
        /// Collects every failing rule as a line of text instead of stopping at the first one. It
        /// returns null rather than an empty string when nothing failed, which is the case Validate
        /// tests for.
        /// </summary>
        private string ValidateCommonSettings(InterpolationToolElement element)
        {
			// Runs the element's own pipe check before DownstreamPipeID is read, so the pipe test
			// further down sees the checked value.
			InterpolationElement.ValidateDownstreamPipe();
			string invalidText=string.Empty;

			// An ID of 0 means no node has been chosen. It is the same value the choice lists give
			// their none entries.
			if(element.UpstreamNodeID==0)
			{
				invalidText=TextManager.Current[ "InterpolationTool_NoUpstreamNodeSelected" ]+"\n";
			}
			if(element.DownstreamNodeID==0)
			{
				invalidText=invalidText+
                    TextManager.Current["InterpolationTool_NoDownstreamNodeSelected"]+"\n";
			}
			// The scenario label is required only when a new scenario is to be created. Null and
			// empty are treated alike, but a label made of spaces passes.
			if(element.CreateNewScenario)
			{
				// perform checking to make sure the scenario label is valid here
				
				if(element.ScenarioLabel==null 
					|| element.ScenarioLabel.Length==0)
				{
					invalidText=invalidText+
						TextManager.Current[ "InterpolationTool_ScenarioLabelBlank" ]+"\n";
				}
			}
			// Likewise, the alternative label is required only when it is being overridden.
			if(element.OverrideAlternativeLabel)
			{
				// check to make sure that this is valid.
				if(element.AlternativeLabel==null
					|| element.AlternativeLabel.Length==0)
				{
                    invalidText = invalidText + TextManager.Current["InterpolationTool_AlternativeLabelBlank"] + "\n";
				}
			}
		
			// Looks for a missing pipe only when both node IDs are positive and no pipe is set.
			// For example, upstream 12, downstream 15, pipe 0 and GetLinkCount returning 0 add the
			// message; any positive count accepts the empty pipe. This message is appended without
			// a trailing newline.
			if(element.DownstreamPipeID==0 && element.UpstreamNodeID>0 && element.DownstreamNodeID>0)
			{
				int count = InterpolationElement.GetLinkCount(element.UpstreamNodeID,element.DownstreamNodeID);

				if(count==0)
				{
					invalidText+=TextManager.Current["InterpolationTool_NoDownstreamPipeSpecified"];
				}
			}

			if(invalidText==string.Empty)
			{
				return null;
			}
			else
			{
				return invalidText;
			}

        }

        /// <summary>
        /// Checks the spacing settings only for layout type 1; any other layout type passes here.
        /// </summary>
        private string ValidateNewElementLayout(InterpolationToolElement element)
        {
			string invalidText=string.Empty;


			if(element.LayoutType==1)
			{
				// check that DeltaX or the number of nodes is valid.
				
				if(element.IsUsingDeltaX==true)
				{
					// Only one of the two spacing values is checked, chosen by IsUsingDeltaX. With
					// the flag set, DeltaX 0 fails and 0.5 passes. With it clear, NumberOfNodes 0
					// fails and 1 passes, and DeltaX is ignored.
					if(element.DeltaX<=0)
					{
                        invalidText = invalidText + TextManager.Current["InterpolationTool_DeltaXInvalid"] + "\n";
					}
				}
				else if(element.NumberOfNodes<1)
				{
					invalidText=invalidText+
                        TextManager.Current["InterpolationTool_NumManholesInvalid"] + "\n";
				}

			}
			
			if(invalidText==string.Empty)
			{
				return null;
			}
			else
			{
				return invalidText;
			}

        }

        /// <summary>
        /// Helper method to centralize the project reference.
        /// </summary>
        private IDomainProject Project
        {
            get { return m_project; }
        }

        /// <summary>
        /// Hard cast: it throws InvalidCastException when Element has another type, whereas the
        /// as-casts elsewhere in this class yield null.
        /// </summary>
        private InterpolationToolElement InterpolationElement
        {
            get { return (InterpolationToolElement)Element; }
        }

        #endregion Interpolator Helpers

        #region ReadOnly Event Handlers

        /// <summary>
        /// Determines whether the contorl is readonly. ExistingPathReadOnly -> NewLayoutReadOnly
        /// </summary>
        /// <param name="fd"></param>
        private bool HandleExistingPathReadOnly(IFieldDefinition fd, int id)
        {
            IBindingFieldDefinition layoutTypeFld = BindingFieldDefinitionNamed("LayoutType");
            // Reads the LayoutType field's value rather than the element's, so the result follows
            // the form's current choice. The unboxing assumes the value is an int or a
            // LayoutTypeEnum.
            return (LayoutTypeEnum)layoutTypeFld.Value == LayoutTypeEnum.LayoutNewElements;
        }

        /// <summary>
        /// Determines whether the contorl is readonly. NewLayoutReadOnly -> ExistingPathReadOnly
        /// </summary>
        /// <param name="fd"></param>
        private bool HandleNewLayoutReadOnly(IFieldDefinition fd, int id)
        {
            // The exact opposite of HandleExistingPathReadOnly: read-only for every layout type
            // except LayoutNewElements.
            IBindingFieldDefinition layoutTypeFld = BindingFieldDefinitionNamed("LayoutType");
            return !((LayoutTypeEnum)layoutTypeFld.Value == LayoutTypeEnum.LayoutNewElements);

        }

        /// <summary>
        /// Determines whether the contorl is readonly. CreateScenarioReadOnly+[AlternativeLable]
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool CreateScenarioReadOnly(IFieldDefinition fd, int id)
        {
            // Used by fields 5 to 7, which become read-only whenever the create-scenario box is
            // cleared.
            IBindingFieldDefinition createScenarioFld = BindingFieldDefinitionNamed("CreateNewScenario");
            return !(bool)createScenarioFld.Value;
        }

        /// <summary>
        /// Determines whether the contorl is readonly. OverridAalternativeReadOnly+[AlternativeLable]
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool OverridAalternativeReadOnly(IFieldDefinition fd, int id)
        {

            // check createNew first
            IBindingFieldDefinition createScenarioFld = BindingFieldDefinitionNamed("CreateNewScenario");

            // Editable only when both flags are set. Create false gives read-only whatever the
            // override flag says. Create true with override false also gives read-only. Both true
            // make the field editable.
            if (!(bool)createScenarioFld.Value)
            {
                return true;
            }
            else
            {
                IBindingFieldDefinition overRideAlternateLabelFld = BindingFieldDefinitionNamed("OverrideAlternativeLabel");
                return !(bool)overRideAlternateLabelFld.Value;
            }
        }

        /// <summary>
        /// Determines whether the control is readonly. DeltaX is valid option
        /// </summary>
        /// <param name="fd"></param>
        private bool HandleDeltaXReadOnly(IFieldDefinition fd, int id)
        {
            // Returns true, meaning read-only, while IsUsingDeltaX is set.
            // HandleNumberOfNodesReadOnly returns the inverse, so only one of the two would be
            // editable at a time.
            IBindingFieldDefinition newLayoutfld = BindingFieldDefinitionNamed("IsUsingDeltaX");
            return (bool)newLayoutfld.Value;
        }

        /// <summary>
        /// Determines whether the contorl is readonly. Number of manholes is valid option
        /// </summary>
        /// <param name="fd"></param>
        private bool HandleNumberOfNodesReadOnly(IFieldDefinition fd, int id)
        {
            IBindingFieldDefinition newLayoutfld = BindingFieldDefinitionNamed("IsUsingDeltaX");
            return !(bool)newLayoutfld.Value;
        }

        /// <summary>
        /// Determines whether the contorl is readonly. CreateScenarioReadOnly+[AlternativeLable determined by other widget]
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool OverrideAlternativeLabelReadOnly(IFieldDefinition fd, int id)
        {
            // Gives the same result as CreateScenarioReadOnly: false, meaning editable, only when
            // CreateNewScenario is true.
            IBindingFieldDefinition createScenarioFld = BindingFieldDefinitionNamed("CreateNewScenario");

            if ((bool)createScenarioFld.Value)
            {
                return false;
            }

            return true;
        }
        #endregion ReadOnly Event Handlers

        #region ChoicesDelegate Event Handlers

        /// <summary>
        /// Wired to fields 4 to 7, so a change to the create flag, the parent scenario, the
        /// scenario label or the override flag makes the element reset its alternative label.
        /// </summary>
        private void OverrideAlternativeLabel_ValueSet(object sender, EventArgs e)
        {
            (Element as InterpolationToolElement).ResetAlternativeLabel();
        }

        /// <summary>
        /// Get the list of allowable interpolation layouts.
        /// </summary>
        /// <param name="fd">Choice field definition.</param>
        /// <param name="id">Domain element ID.</param>
        /// <returns>List of allowable choices.</returns>
        private IList GetLayoutTypes(IFieldDefinition fd, int id)
        {
            // Choices are built from LayoutTypeEnum by the factory; fd and id are not used.
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(LayoutTypeEnum));
        }

        /// <summary>
        /// Get the list of available nodes that could be used at either the 
        /// upstream or downstream ends of the interpolation tool.
        /// </summary>
        /// <param name="fd">Choice field definition.</param>
        /// <param name="id">Domain element ID.</param>
        /// <returns>List of allowable node choices.</returns>
        private IList GetNodes(IFieldDefinition fd, int id)
        {

            // fd is the field being filled, field 1 or 2, so the local downStreamPipeID holds that
            // field's currently selected node ID. The cast assumes the value is an int.
            int downStreamPipeID = (int)((IBindingFieldDefinition)fd).Value;

            // Zero, a negative ID, or an ID missing from the data set goes straight to the none
            // list.
            if (downStreamPipeID > 0 && Project.DomainDataSet.Exists(downStreamPipeID))
            {
                // Looks up the HMIActiveTopologyIsActive field and reads it for the selected ID.
                // Only an element flagged active keeps its selection.
                IField activeTopologyField = Project.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, 1);
                if ((bool)activeTopologyField.GetValue(downStreamPipeID))
                {
                    IDomainElementManager ndeMgr = Project.DomainDataSet.DomainElementManager(Project.DomainDataSet.DomainElementTypeID(downStreamPipeID));
                    // The wrapper is built over a collection that holds only the selected ID and
                    // over that element's own type manager. Its AvailableChoices result is
                    // returned as the list.
                    ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(new HmIDCollection(new int[1] { downStreamPipeID }), ndeMgr, true, null, Project.Options.ElementIdentifierFormat);
                    return emw.AvailableChoices(fd, id);
                }
                else
                {
                    ((IBindingFieldDefinition)fd).Value = 0;
                    // An inactive selection is set to 0 and committed. Control then falls through
                    // to return the none list.
                    Commit();
                }
            }

			// this ID is not in the active topology, so it has been cleared to 0.
			
			ArrayList emptyList = new ArrayList(1);
            // The single none entry has value 0, the value that ValidateCommonSettings treats as
            // no node chosen.
            emptyList.Add(new DictionaryEntryEx(TextManager.Current["none"], 0, DictionaryEntryExStringType.Key));

            return emptyList;
        }

        /// <summary>
        /// Get the list of available scenarios.
        /// </summary>
        /// <param name="fd">Choice field definition.</param>
        /// <param name="id">Domain element ID.</param>
        /// <returns>List of allowable scenario choices.</returns>
        private IList GetScenarios(IFieldDefinition fd, int id)
        {
            // add the "current" option.
            ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(Project.DomainDataSet.ScenarioManager,
															true,
															new DictionaryEntryEx(TextManager.Current["none"], 0, DictionaryEntryExStringType.Key),
                                                            Project.Options.ElementIdentifierFormat);
            // The wrapper was given a none entry with value 0 for the scenario list.
            IList choices = emw.AvailableChoices(fd, id);
            // Inserted at index 0 with ID -1, so the current-scenario option comes first and
            // matches the -1 passed when field 5 was defined.
            choices.Insert(0, new DictionaryEntryEx(TextManager.Current["InterpolationTool_CurrentScenario"], -1, DictionaryEntryExStringType.Key));
            return choices;
        }

        /// <summary>
        /// Lists the pipes leaving the selected upstream node and keeps the element's
        /// DownstreamPipeID consistent with that list. A current pipe missing from the list is
        /// replaced by the first one; with no pipes or no upstream node, it is set to 0. Unlike in
        /// GetNodes, these writes go to the element rather than through a field, and no Commit
        /// follows.
        /// </summary>
        private IList GetDownstreamPipes(IFieldDefinition fd, int id)
        {
            IList dsNodes = new ArrayList();

            // Reads the upstream node from the form field, so the list follows the form's current
            // pick rather than the element's stored value.
            IBindingFieldDefinition usNodeFld = this.BindingFieldDefinitionNamed("UpstreamNodeID");

            int upStreamID = (int)usNodeFld.Value;

            if (upStreamID > 0 && Project.DomainDataSet.Exists(upStreamID))
            {
				 
				HmIDCollection downStreamPipeCol = InterpolationElement.GetDownstreamPipeChoices(upStreamID);
				int count=0;						
				if(InterpolationElement.UpstreamNodeID>0 && InterpolationElement.DownstreamNodeID>0)
				{
					count=InterpolationElement.GetLinkCount(InterpolationElement.UpstreamNodeID,InterpolationElement.DownstreamNodeID);
				}
				
				// if we have available downstream pipes, offer them for the user to pick the link.
				if(downStreamPipeCol.Count>0)
				{
					IDomainElementManager nodeMgrDownstream = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

                    ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(downStreamPipeCol, nodeMgrDownstream, true,
                                                                                         null, Project.Options.ElementIdentifierFormat);
					
					// For example, with choices [40, 41] a current pipe of 0 or 99 gives IndexOf
					// -1, so DownstreamPipeID becomes 40; a current 41 is kept.
					if(downStreamPipeCol.Count > 0 && downStreamPipeCol.IndexOf(InterpolationElement.DownstreamPipeID)==-1)
					{
						InterpolationElement.DownstreamPipeID=downStreamPipeCol[0];
					}

					return emw.AvailableChoices(fd, id);
				}
				else // no downstream pipe is available, so report an invalid path.
				{
					// The element's pipe is set to 0 so it does not keep a pipe absent from the
					// empty choice set. The list then holds one 0-valued entry carrying the
					// invalid-path text.
					if(InterpolationElement.DownstreamPipeID>0)
					{
						InterpolationElement.DownstreamPipeID=0;
					}
					dsNodes.Add(new DictionaryEntryEx(TextManager.Current["InvalidDownstreamPipePath"], 0, DictionaryEntryExStringType.Key));
					return dsNodes;

				}
            }
            else
            {
				// Without a valid upstream node, any chosen pipe is set to 0 and the list holds
				// only a 0-valued prompt entry.
				if(InterpolationElement.DownstreamPipeID>0)
				{
					InterpolationElement.DownstreamPipeID=0;
				}

                // return blank list here
                dsNodes.Add(new DictionaryEntryEx(TextManager.Current["NoDownstreamNodeIDSelected"], 0, DictionaryEntryExStringType.Key));
				
                return dsNodes;
            }
        }

		#endregion ChoicesDelegate Event Handlers


		private void DownstreamNodeID_ValueSet(object sender, EventArgs e)
		{
		}
	}
}
