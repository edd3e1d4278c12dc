/*
 * Choice field definition for picking the default unit system. The chosen value is read and
 * written at index 0 of the object attribute model passed in. The choices are built lazily from
 * the attribute definition's validater mapping as DictionaryEntry items whose Key and Value
 * properties match ChoiceDisplayMember and ChoiceValueMember. The other members return fixed
 * metadata: pick-only, enabled, not read-only, a Real data type and a UsCustomary default.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.ProjectWiseFacade;
namespace Syrofen.Framework.Application
{
	#region helper classes for UnitSystem

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DefaultUnitSystemFieldDefinition : Adapting.IChoiceFieldDefinition
    {
        /// <summary>
        /// Built on the first read of Choices and kept, so later changes to the mapping are not
        /// reflected.
        /// </summary>
        private System.Collections.IList list;
        private Manager.ObjectAttributeModel attributemodel;
        private Manager.IAttributeDefinition attributedefinition;

        public event Syrofen.Framework.Adapting.ValidatedDelegate Validated;

        public DefaultUnitSystemFieldDefinition(Syrofen.Support.Support.IField attributemodel, Syrofen.Framework.Manager.IAttributeDefinition attributedefinition)
        {
            // The field must be a Manager.ObjectAttributeModel, or the constructor throws
            // InvalidCastException.
            this.attributemodel = (Manager.ObjectAttributeModel)attributemodel;
            this.attributedefinition = attributedefinition;
        }
        public string ChoiceDisplayMember
        {
            get { return "Key"; }
        }

        public System.Collections.IList Choices
        {
            get
            {
                if (list == null)
                {
                    list = NewFactoryChoiceList(AttributeDefinition);
                }
                return list;
            }
        }
        public string ChoiceValueMember
        {
            get { return "Value"; }
        }

        /// <summary>
        /// The position is ignored, so every position gets the same cached list.
        /// </summary>
        public System.Collections.IList GetChoicesAt(int aiPosition)
        {
            return Choices;
        }

        public bool PickOnly
        {
            get { return true; }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get
            {
                return Syrofen.Support.Support.FieldDataType.Real;
            }
        }

        public string Category
        {
            get
            {
                return Syrofen.Support.Support.TextManager.Current["DefaultUnitSystemCategory"];
            }
        }

        public object DefaultValue
        {
            get
            {
                return Syrofen.Support.Units.UnitSystem.UsCustomary;
            }
        }

        public Syrofen.Framework.Support.CommandItemCollection ExtraEditCommands
        {
            get
            {
                // Returns a new empty collection on each read, so this field adds no extra edit
                // commands.
                return new Syrofen.Framework.Support.CommandItemCollection();
            }
        }

        public string Notes
        {
            get { return string.Empty; }
        }

        public string Label
        {
            get
            {
                return Syrofen.Support.Support.TextManager.Current["DefaultUnitSystem"];
            }
        }

        public string Name
        {
            get
            {
                return "DefaultUnitSystemFieldDefinition";
            }
        }

        public string FormLabel
        {
            get
            {
                return Label;
            }
        }

        /// <summary>
        /// Both getter and setter use slot 0 of the attribute model.
        /// </summary>
        public object Value
        {
            get
            {
                return AttributeModel.GetValue(0);
            }
            set
            {
                AttributeModel.SetValue(0, value);
            }
        }
        public bool Enabled
        {
            get { return true; }
        }


        private Manager.ObjectAttributeModel AttributeModel
        {
            get { return attributemodel; }
        }

        private Manager.IAttributeDefinition AttributeDefinition
        {
            get { return attributedefinition; }
        }

        public bool ReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null for every input and does not raise Validated.
        /// </summary>
        public string Validate(object aobject)
        {
            return null;
        }

        protected void OnValidated(string message)
        {
            // Checks for subscribers first, since invoking a null delegate would throw.
            if (Validated != null) { Validated(message); }
        }

        /// <summary>
        /// Keeps the mapping's order. For example, two associations give two DictionaryEntry items,
        /// with each DisplayMember as Key and each ValueMember as Value.
        /// </summary>
        private System.Collections.IList NewFactoryChoiceList(Syrofen.Framework.Manager.IAttributeDefinition aiad)
        {
            System.Collections.IList lilistReturned = new System.Collections.ArrayList();

            System.Collections.IList lilistMappings = aiad.Validater.Mapping().Associations;
            for (int i = 0, li = lilistMappings.Count; i < li; ++i)
            {
                Support.ChoiceMapping.Association lias = (Support.ChoiceMapping.Association)lilistMappings[i];
                lilistReturned.Add(NewFactoryChoiceListElement(lias.DisplayMember, lias.ValueMember));
            }
            return lilistReturned;
        }

        private object NewFactoryChoiceListElement(object aoKey, object aoValue)
        {
            return new System.Collections.DictionaryEntry(aoKey, aoValue);
        }
        #endregion
    }
}
