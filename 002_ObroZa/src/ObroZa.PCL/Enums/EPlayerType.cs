/*
 * Tags the two player types with EnumValueData display names, key strings and indexes that match
 * their values 0 and 1.
 */
using System;
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EPlayerType
    {
        [EnumValueData(Name = "Primary Player", KeyValue = "0", Index = 0)]
        PrimaryPlayer,
        [EnumValueData(Name = "Secondary Player", KeyValue = "1", Index = 1)]
        SecondaryPlayer,
    }
}
