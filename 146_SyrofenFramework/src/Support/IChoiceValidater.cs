/*
 * Checks values against a choice mapping and turns them into text, optionally with a double
 * factor.
 */
using System;

namespace Syrofen.Framework.Support
{
    public interface IChoiceValidater
    {
        Boolean ChoicesOnly { get; }
        Boolean IsValid(Object aobject);

        ChoiceMapping Mapping();

        string Value(Object aobject);
        string Value(Object aobject, Double adoubleFactor);
    }
}
