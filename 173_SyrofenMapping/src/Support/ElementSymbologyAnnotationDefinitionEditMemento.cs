/*
 * Plain holder for the editable values of an annotation definition. InitializeEditMemento fills it
 * and InitializeFromEditMemento copies it back, so an edit can be applied or reverted as a unit.
 * Its setters do no validation: a non-positive HeightMultiplier is stored here and only dropped by
 * the definition's setter on restore, and FreeFormText keeps any carriage returns until the
 * definition strips them. The field list is stored as given, and the definition clones it on both
 * capture and restore.
 */
using System.Collections;

using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyAnnotationDefinitionEditMemento
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="ElementSymbologyAnnotationDefinitionEditMemento"/>.
        /// </summary>
        public ElementSymbologyAnnotationDefinitionEditMemento()
        {
        }

        #endregion

        #region Public Properties

        public string Label
        {
            get
            {
                return m_label;
            }
            set
            {
                m_label = value;
            }
        }

        public FieldNameProperties FieldName
        {
            get
            {
                return m_fieldName;
            }
            set
            {
                m_fieldName = value;
            }
        }

        public string Prefix
        {
            get
            {
                return m_prefix;
            }
            set
            {
                m_prefix = value;
            }
        }

        public string Suffix
        {
            get
            {
                return m_suffix;
            }
            set
            {
                m_suffix = value;
            }
        }

        public double HorizontalOffset
        {
            get
            {
                return m_horizontalOffset;
            }
            set
            {
                m_horizontalOffset = value;
            }
        }

        public double VerticalOffset
        {
            get
            {
                return m_verticalOffset;
            }
            set
            {
                m_verticalOffset = value;
            }
        }

        public double HeightMultiplier
        {
            get
            {
                return m_heightMultiplier;
            }
            set
            {
                m_heightMultiplier = value;
            }
        }

        public string FreeFormText
        {
            get
            {
                return m_freeFormText;
            }
            set
            {
                m_freeFormText = value;
            }
        }

        public bool IsBoxed
        {
            get
            {
                return m_isBoxed;
            }
            set
            {
                m_isBoxed = value;
            }
        }

        /// <summary>
        /// The list reference is stored as given, with no copy made here.
        /// </summary>
        public ArrayList FieldNamePropertiesForFreeFormText
        {
            get
            {
                return m_fieldNamePropertiesForFreeFormText;
            }
            set
            {
                m_fieldNamePropertiesForFreeFormText = value;
            }
        }

        /// <summary>
        /// Same rule as the definition's IsFreeFormAnnotation. It throws NullReferenceException if
        /// FieldName was never set.
        /// </summary>
        public bool IsFreeFormAnnotation
        {
            get { return FieldName.Name == FreeFormTextField.FreeFormTextFieldName; }
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// Every field stays null, zero or false until InitializeEditMemento fills it.
        /// </summary>
        private string m_label;
        private FieldNameProperties m_fieldName;
        private string m_prefix;
        private string m_suffix;
        private double m_horizontalOffset;
        private double m_verticalOffset;
        private double m_heightMultiplier;
        private string m_freeFormText;
        private bool m_isBoxed;
        private ArrayList m_fieldNamePropertiesForFreeFormText;

        #endregion
    }
}
