/*
 * Attribute for enum members carrying a Name, a KeyValue that GetEnumByType matches against, and a
 * short Index.
 */
using System;

namespace ObroZa.Helpers
{
    public class EnumValueDataAttribute : Attribute
    {
        string _name;
        string _keyValue;
        short _index;


        public string Name { get => _name; set => _name = value; }

        public string KeyValue { get => _keyValue; set => _keyValue = value; }

        public short Index { get => _index; set => _index = value; }
    }
}
