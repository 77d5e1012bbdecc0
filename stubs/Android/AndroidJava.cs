// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass, Unity's bridge to Java: calls
// reach StandIn.SdkPhone, the stand-in of the phone's side of the game.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)StandIn.SdkPhone.GetStatic(className, fieldName);

        public void CallStatic(string methodName, params object[] args) { StandIn.SdkPhone.Call(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)StandIn.SdkPhone.Call(methodName, args);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
