/*
 * Direct FullSerializer converter that stores a Bounds as its center and size. Extents, min and
 * max are not written because Unity derives them from these two.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Internal.DirectConverters
{
    public class Bounds_DirectConverter : fsDirectConverter<UnityEngine.Bounds>
    {
        protected override fsResult DoSerialize(UnityEngine.Bounds model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, null, "center", model.center);
            result += SerializeMember(serialized, null, "size", model.size);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref UnityEngine.Bounds model)
        {
            var result = fsResult.Success;
            {
                // Bounds is a struct passed by ref, so these assignments update the caller's
                // value. Center is read before size.
                var t_center = model.center;
                result += DeserializeMember(data, null, "center", out t_center);
                model.center = t_center;
            }
            {
                var t_size = model.size;
                result += DeserializeMember(data, null, "size", out t_size);
                model.size = t_size;
            }
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            // The default Bounds has a zero center and a zero size.
            return new UnityEngine.Bounds();
        }
    }
}
