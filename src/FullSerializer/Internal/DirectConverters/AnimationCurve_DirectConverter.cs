/*
 * Direct FullSerializer converter for UnityEngine.AnimationCurve that stores only keys,
 * preWrapMode and postWrapMode. Each member's fsResult is added into one result, so a member that
 * fails does not stop the others from being processed.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Internal.DirectConverters
{
    public class AnimationCurve_DirectConverter : fsDirectConverter<UnityEngine.AnimationCurve>
    {
        protected override fsResult DoSerialize(UnityEngine.AnimationCurve model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, null, "keys", model.keys);
            result += SerializeMember(serialized, null, "preWrapMode", model.preWrapMode);
            result += SerializeMember(serialized, null, "postWrapMode", model.postWrapMode);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref UnityEngine.AnimationCurve model)
        {
            var result = fsResult.Success;
            {
                // Each member is read into a local that starts with the current value and is then
                // assigned back, because properties cannot be passed as out arguments.
                var t_keys = model.keys;
                result += DeserializeMember(data, null, "keys", out t_keys);
                model.keys = t_keys;
            }
            {
                var t_preWrapMode = model.preWrapMode;
                result += DeserializeMember(data, null, "preWrapMode", out t_preWrapMode);
                model.preWrapMode = t_preWrapMode;
            }
            {
                var t_postWrapMode = model.postWrapMode;
                result += DeserializeMember(data, null, "postWrapMode", out t_postWrapMode);
                model.postWrapMode = t_postWrapMode;
            }
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            // Returns a new, empty curve with no keys and default wrap modes.
            return new UnityEngine.AnimationCurve();
        }
    }
}
