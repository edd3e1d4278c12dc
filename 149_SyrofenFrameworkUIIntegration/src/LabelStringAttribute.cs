using System;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Names the text table key that labels an enumeration value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LabelStringAttribute : Attribute
    {
        public LabelStringAttribute(string labelKey)
        {
            LabelKey = labelKey;
        }

        public string LabelKey { get; private set; }
    }
}
