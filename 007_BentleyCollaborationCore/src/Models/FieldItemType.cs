/*
 * Field types of a data form; Unknown is 0, so an unset field type reads as Unknown rather than
 * any real type.
 */
using System;

namespace Bentley.Collaboration.Core.Models
{
    public enum FieldItemType
    {
        Unknown = 0,
        Boolean = 1,
        Fixed = 2,
        Hidden = 3,
        JidMulti = 4,
        JidSingle = 5,
        ListMulti = 6,
        ListSingle = 7,
        TextMulti = 8,
        TextPrivate = 9,
        TextSingle = 10
    }
}
