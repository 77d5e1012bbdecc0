// Stand-in for the FullSerializer core's converter bases (fsBaseConverter, fsDirectConverter<TModel>) and for the
// part of fsSerializer that turns the members the game's direct converters pass (Vector3, Color, Keyframe[],
// WrapMode, a Texture2D reference) into fsData and back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FullSerializer
{
    public abstract class fsBaseConverter
    {
        /// <summary>The instance a deserialization fills in.</summary>
        public virtual object CreateInstance(fsData data, Type storageType)
        {
            return Activator.CreateInstance(storageType);
        }

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

        // overrideConverterType: this core has only its built-in member conversions, and callers pass null.
        protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, T value)
        {
            fsData memberData;
            // FullSerializer hands the member to its fsSerializer, which can convert any type;
            // here only fsMembers is used, so any type it doesn't list fails with "No conversion
            // for".
            var result = fsMembers.Serialize(value, typeof(T), out memberData);
            if (result.Succeeded) data[name] = memberData;
            return result;
        }

        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, out T value)
        {
            fsData memberData;
            if (!data.TryGetValue(name, out memberData))
            {
                value = default(T);
                return fsResult.Fail("Unable to find member \"" + name + "\"");
            }
            object storage;
            var result = fsMembers.Deserialize(memberData, typeof(T), out storage);
            value = result.Succeeded ? (T)storage : default(T);
            return result;
        }
    }

    /// <summary>A converter that reads and writes the model as a dictionary of its members.</summary>
    public abstract class fsDirectConverter<TModel> : fsBaseConverter
    {
        public sealed override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            var serializedDictionary = new Dictionary<string, fsData>();
            var result = DoSerialize((TModel)instance, serializedDictionary);
            serialized = new fsData(serializedDictionary);
            return result;
        }

        public sealed override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsDictionary) return fsResult.Fail("Expected fsDataType.Object but got " + data.Type);
            var model = (TModel)instance;
            var result = DoDeserialize(data.AsDictionary, ref model);
            instance = model;
            return result;
        }

        protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

        protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);
    }

    /// <summary>Member values to fsData and back: enums by name, arrays as lists, the engine's float structs as
    /// dictionaries of their fields, a texture as its name and size.</summary>
    internal static class fsMembers
    {
        sealed class Floats
        {
            public string[] names; public Func<object, float[]> get; public Func<float[], object> make;
        }

        static readonly Dictionary<Type, Floats> structs = new Dictionary<Type, Floats>
        {
            [typeof(Vector3)] = new Floats { names = new[] { "x", "y", "z" },
                get = o => { var v = (Vector3)o; return new[] { v.x, v.y, v.z }; },
                make = f => new Vector3(f[0], f[1], f[2]) },
            [typeof(Color)] = new Floats { names = new[] { "r", "g", "b", "a" },
                get = o => { var c = (Color)o; return new[] { c.r, c.g, c.b, c.a }; },
                make = f => new Color(f[0], f[1], f[2], f[3]) },
            [typeof(Keyframe)] = new Floats { names = new[] { "time", "value", "inTangent", "outTangent" },
                get = o => { var k = (Keyframe)o; return new[] { k.time, k.value, k.inTangent, k.outTangent }; },
                make = f => new Keyframe(f[0], f[1]) { inTangent = f[2], outTangent = f[3] } },
        };

        internal static fsResult Serialize(object value, Type type, out fsData data)
        {
            data = fsData.Null;
            if (value == null) return fsResult.Success;
            Floats floats;
            if (structs.TryGetValue(type, out floats))
            {
                var dict = new Dictionary<string, fsData>();
                var f = floats.get(value);
                for (int i = 0; i < f.Length; i++) dict[floats.names[i]] = new fsData(f[i]);
                data = new fsData(dict);
                return fsResult.Success;
            }
            if (type.IsEnum) { data = new fsData(value.ToString()); return fsResult.Success; }
            if (type.IsArray)
            {
                var list = new List<fsData>();
                var result = fsResult.Success;
                foreach (var item in (Array)value)
                {
                    fsData itemData;
                    result += Serialize(item, type.GetElementType(), out itemData);
                    list.Add(itemData);
                }
                data = new fsData(list);
                return result;
            }
            if (type == typeof(Texture2D))
            {
                var t = (Texture2D)value;
                // width and height are ints, which bind to the double constructor here because
                // this fsData has no long one; FullSerializer's fsData(long) would store them as
                // Int64.
                data = new fsData(new Dictionary<string, fsData>
                {
                    ["name"] = new fsData(t.name), ["width"] = new fsData(t.width), ["height"] = new fsData(t.height)
                });
                return fsResult.Success;
            }
            return fsResult.Fail("No conversion for " + type);
        }

        internal static fsResult Deserialize(fsData data, Type type, out object value)
        {
            value = null;
            if (data.IsNull && !type.IsValueType) return fsResult.Success;
            Floats floats;
            if (structs.TryGetValue(type, out floats))
            {
                var f = new float[floats.names.Length];
                for (int i = 0; i < f.Length; i++)
                {
                    double d;
                    var result = Number(data, floats.names[i], out d);
                    if (result.Failed) return result;
                    f[i] = (float)d;
                }
                value = floats.make(f);
                return fsResult.Success;
            }
            if (type.IsEnum)
            {
                if (data.IsString && Enum.TryParse(type, data.AsString, out value)) return fsResult.Success;
                return fsResult.Fail("Expected a name of " + type + " but got " + data.Type);
            }
            if (type.IsArray)
            {
                if (!data.IsList) return fsResult.Fail("Expected fsDataType.Array but got " + data.Type);
                var items = data.AsList;
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                var result = fsResult.Success;
                for (int i = 0; i < items.Count; i++)
                {
                    object item;
                    result += Deserialize(items[i], type.GetElementType(), out item);
                    if (item != null) array.SetValue(item, i);
                }
                value = array;
                return result;
            }
            if (type == typeof(Texture2D))
            {
                double w, h;
                var result = Number(data, "width", out w) + Number(data, "height", out h);
                if (result.Failed) return result;
                fsData name;
                value = new Texture2D((int)w, (int)h) { name = data.AsDictionary.TryGetValue("name", out name) && name.IsString ? name.AsString : null };
                return fsResult.Success;
            }
            return fsResult.Fail("No conversion for " + type);
        }

        static fsResult Number(fsData data, string key, out double number)
        {
            number = 0;
            fsData item;
            if (!data.IsDictionary) return fsResult.Fail("Expected fsDataType.Object but got " + data.Type);
            if (!data.AsDictionary.TryGetValue(key, out item) || !item.IsDouble) return fsResult.Fail("Expected a number in \"" + key + "\"");
            number = item.AsDouble;
            return fsResult.Success;
        }
    }
}
