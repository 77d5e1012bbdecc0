/*
 * Direct FullSerializer converter for GUIStyleState that covers only the background texture and
 * textColor, and adds the fsResult of each member into one result.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Internal.DirectConverters
{
    public class GUIStyleState_DirectConverter : fsDirectConverter<UnityEngine.GUIStyleState>
    {
        protected override fsResult DoSerialize(UnityEngine.GUIStyleState model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, null, "background", model.background);
            result += SerializeMember(serialized, null, "textColor", model.textColor);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref UnityEngine.GUIStyleState model)
        {
            var result = fsResult.Success;
            {
                // GUIStyleState is a class, so setting its properties changes the object that the
                // ref parameter points to.
                var t_background = model.background;
                result += DeserializeMember(data, null, "background", out t_background);
                model.background = t_background;
            }
            {
                var t_textColor = model.textColor;
                result += DeserializeMember(data, null, "textColor", out t_textColor);
                model.textColor = t_textColor;
            }
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            // Returns a new state with default background and text color.
            return new UnityEngine.GUIStyleState();
        }
    }
}
