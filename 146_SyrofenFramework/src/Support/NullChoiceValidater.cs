using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A validater that accepts anything: Value always returns null, that is, no error.
    /// </summary>
    public class NullChoiceValidater : IChoiceValidater
    {
        public bool ChoicesOnly
        {
            get { return false; }
        }

        public bool IsValid(object aobject)
        {
            return true;
        }

        public ChoiceMapping Mapping()
        {
            return null;
        }

        public string Value(object aobject)
        {
            return null;
        }

        public string Value(object aobject, double adoubleFactor)
        {
            return null;
        }
    }
}
