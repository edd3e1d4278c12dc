/*
 * Presents a project's control-type field as a boolean "evaluate as simple" field. Writing true
 * stores SimpleType and writing false stores LogicalType; a read returns true only for SimpleType.
 * Most other members pass straight through to the wrapped editable field. Handlers on the project
 * event channel reset that wrapped field: it is fetched again from the project's field manager
 * when a project opens or changes, and set to null when a project closes. Dispose detaches these
 * handlers and must be called to end the subscription.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class LogicalControlTypeField : IEditField
    {
        /// <summary>
        /// Serves as both the field Name and the text-resource key for Label.
        /// </summary>
        public static readonly string LogicalControlEvaluateAsSimple = "LogicalControlEvaluateAsSimple";

        private IEditField m_fieldControlType;
        private IProjectEventChannel m_eventChannelProject;

        public LogicalControlTypeField(IEditField afieldControlType, IProjectEventChannel aeventChannel)
        {
            m_fieldControlType = afieldControlType;

            m_eventChannelProject = aeventChannel;
            // Until Dispose runs, the channel holds references to this object through these
            // handlers.
            ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        #region ISupportDispose Members

        public void Dispose()
        {
            // Delegates compare equal by target and method, so these new instances remove the
            // handlers added in the constructor.
            ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        #endregion

        #region IEditField Members


        /// <summary>
        /// Unlike SetValue, the value is forwarded without any bool-to-enum conversion.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            ControlTypeField.SetValues(operation, value);
        }

        public void SetValue(int id, object value)
        {
            // value must be a boxed bool, or the cast throws.
            if ((bool)value)
                ControlTypeField.SetValue(id, ControlTypeEnum.SimpleType);
            else
                ControlTypeField.SetValue(id, ControlTypeEnum.LogicalType);
        }

        #endregion


        #region IField Members

        public object GetValue(int id)
        {
            // Any stored value other than SimpleType, including LogicalType, reads as false.
            return ((ControlTypeEnum)ControlTypeField.GetValue(id) == ControlTypeEnum.SimpleType) ? true : false;
        }

        /// <summary>
        /// Both GetValues overloads return the wrapped field's raw enum values, not the booleans
        /// that GetValue produces.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return ControlTypeField.GetValues(ids);
        }

        public System.Collections.IDictionary GetValues()
        {
            return ControlTypeField.GetValues();
        }

        public object DefaultValue
        {
            // false corresponds to LogicalType under the SetValue mapping.
            get { return false; }
        }

        public string Name
        {
            get { return LogicalControlEvaluateAsSimple; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Boolean; }
        }

        public string Label
        {
            get
            {
                // Always looked up from text resources by Name; the setter below discards any
                // value.
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return ControlTypeField.Category;
            }
            set
            {
                ControlTypeField.Category = value;
            }
        }

        public int Id
        {
            get
            {
                return ControlTypeField.Id;
            }
        }

        public string Notes
        {
            get
            {
                return ControlTypeField.Notes;
            }
            set
            {
                ControlTypeField.Notes = value;
            }
        }

        #endregion


        private IEditField ControlTypeField
        {
            get
            {
                return m_fieldControlType;
            }
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return m_eventChannelProject;
            }
        }

        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // The field is cleared first, so if the project is null or not open, it stays null and
            // later calls through ControlTypeField throw NullReferenceException. The "as" cast
            // also yields null when the field found is not editable.
            m_fieldControlType = null;

            if (apea.Project != null && apea.Project.IsOpen)
                m_fieldControlType = ((IDomainProject)apea.Project).DomainDataSet.FieldManager.SupportElementField("ControlType", 54) as IEditField;
        }

        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            m_fieldControlType = null;

            if (apea.Project != null && apea.Project.IsOpen)
                m_fieldControlType = ((IDomainProject)apea.Project).DomainDataSet.FieldManager.SupportElementField("ControlType", 54) as IEditField;
        }

        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            m_fieldControlType = null;
        }

    }

}
