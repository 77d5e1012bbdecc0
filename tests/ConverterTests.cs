/*
 * Checks three FullSerializer direct converters (Bounds, AnimationCurve, GUIStyleState). Each
 * model is written to fsData, an instance is built from that data, and the data is read back into
 * it. The test then compares text descriptions of the model and the result. A second test removes
 * one member from the written data and expects a failed fsResult naming that member, while the
 * members still present are restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using FullSerializer.Internal.DirectConverters;
using UnityEngine;
using Xunit;

public class ConverterTests
{
	// What a serializer does with a direct converter: object -> fsData, then CreateInstance and fill it back in.
	static fsResult RoundTrip(fsBaseConverter converter, object model, out object back)
	{
		fsData data;
		fsResult result = converter.TrySerialize(model, out data, model.GetType());
		// TryDeserialize takes the object to fill by ref, so an instance is created from the data
		// before it runs.
		back = converter.CreateInstance(data, model.GetType());
		// Adding the two results keeps a failure or message from either step, so a serialize error
		// fails the round trip even when reading back succeeds.
		return result + converter.TryDeserialize(data, ref back, model.GetType());
	}

	static string V(Vector3 v) { return v.x + "," + v.y + "," + v.z; }

	/// <summary>
	/// Models are compared as strings of the members the converters carry. Anything that is not a
	/// Bounds or an AnimationCurve is cast to GUIStyleState, which throws InvalidCastException for
	/// any other type.
	/// </summary>
	static string Describe(object o)
	{
		if (o is Bounds b) return V(b.center) + " " + V(b.size);
		if (o is AnimationCurve c)
			return string.Join(";", c.keys.Select(k => k.time + "," + k.value + "," + k.inTangent + "," + k.outTangent)) + " " + c.preWrapMode + " " + c.postWrapMode;
		GUIStyleState s = (GUIStyleState)o;
		return s.background.name + " " + s.background.width + "x" + s.background.height + " " + s.textColor.r + "," + s.textColor.g + "," + s.textColor.b + "," + s.textColor.a;
	}

	public static IEnumerable<object[]> Models()
	{
		yield return new object[] { new Bounds_DirectConverter(), new Bounds(new Vector3(1, -2, 3.5f), new Vector3(2, 4, 0.25f)) };
		yield return new object[] { new AnimationCurve_DirectConverter(),
			new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 2) { inTangent = 1.5f, outTangent = -1 }) { preWrapMode = WrapMode.Loop, postWrapMode = WrapMode.PingPong } };
		yield return new object[] { new GUIStyleState_DirectConverter(),
			new GUIStyleState { background = new Texture2D(64, 32) { name = "panel" }, textColor = new Color(1, 0.5f, 0.25f, 0.75f) } };
	}

	[Theory, MemberData(nameof(Models))]
	public void ConverterReadsBackWhatItWrote(fsBaseConverter converter, object model)
	{
		object back;
		fsResult result = RoundTrip(converter, model, out back);
		Assert.True(result.Succeeded, result.FormattedMessages);
		Assert.Equal(Describe(model), Describe(back));
	}

	[Fact]
	public void MissingMemberIsAFailedResultNotAThrow()
	{
		var converter = new Bounds_DirectConverter();
		fsData data;
		converter.TrySerialize(new Bounds(new Vector3(1, 2, 3), new Vector3(4, 5, 6)), out data, typeof(Bounds));
		// Removing the entry leaves TryDeserialize an object without its size member.
		data.AsDictionary.Remove("size");
		object back = converter.CreateInstance(data, typeof(Bounds));
		fsResult result = converter.TryDeserialize(data, ref back, typeof(Bounds));
		Assert.True(result.Failed);
		Assert.Contains("size", result.FormattedMessages);
		Assert.Equal("1,2,3", V(((Bounds)back).center));   // the members present still come back
	}
}
