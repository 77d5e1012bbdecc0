// Stand-in for the FullSerializer core's fsData: a JSON-like value (null, bool, number, string, list or dictionary).
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>
    /// Unlike FullSerializer's, this enum and fsData have no Int64, so every number is stored and
    /// read as a double.
    /// </summary>
    public enum fsDataType { Array, Object, Double, Boolean, String, Null }

    public sealed class fsData
    {
        readonly object _value;

        public fsData() { }
        public fsData(bool boolean) { _value = boolean; }
        public fsData(double f) { _value = f; }
        public fsData(string str) { _value = str; }
        public fsData(List<fsData> list) { _value = list; }
        public fsData(Dictionary<string, fsData> dict) { _value = dict; }

        public static readonly fsData Null = new fsData();

        public fsDataType Type
        {
            get
            {
                if (_value == null) return fsDataType.Null;
                if (_value is bool) return fsDataType.Boolean;
                if (_value is double) return fsDataType.Double;
                if (_value is string) return fsDataType.String;
                if (_value is List<fsData>) return fsDataType.Array;
                return fsDataType.Object;
            }
        }

        public bool IsNull { get { return _value == null; } }
        public bool IsBool { get { return _value is bool; } }
        public bool IsDouble { get { return _value is double; } }
        public bool IsString { get { return _value is string; } }
        public bool IsList { get { return _value is List<fsData>; } }
        public bool IsDictionary { get { return _value is Dictionary<string, fsData>; } }

        public bool AsBool { get { return Cast<bool>(); } }
        public double AsDouble { get { return Cast<double>(); } }
        public string AsString { get { return Cast<string>(); } }
        public List<fsData> AsList { get { return Cast<List<fsData>>(); } }
        public Dictionary<string, fsData> AsDictionary { get { return Cast<Dictionary<string, fsData>>(); } }

        T Cast<T>()
        {
            if (_value is T) return (T)_value;
            throw new InvalidCastException("Unable to cast fsData of type " + Type + " to " + typeof(T));
        }
    }
}
