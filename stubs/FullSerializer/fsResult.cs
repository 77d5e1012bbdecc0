// Stand-in for the FullSerializer core's fsResult: success, or a failure carrying its messages; += gathers them.
using System.Collections.Generic;
using System.Linq;

namespace FullSerializer
{
    public struct fsResult
    {
        static readonly string[] NoMessages = new string[0];

        bool _success;
        string[] _messages;

        public static readonly fsResult Success = new fsResult { _success = true };

        public static fsResult Fail(string warning) { return new fsResult { _success = false, _messages = new[] { warning } }; }

        public bool Succeeded { get { return _success; } }
        public bool Failed { get { return !_success; } }
        public IEnumerable<string> RawMessages { get { return _messages ?? NoMessages; } }
        public string FormattedMessages { get { return string.Join(",\n", RawMessages); } }

        /// <summary>Succeeds only if both did; keeps the messages of both. Use as +=.</summary>
        public static fsResult operator +(fsResult a, fsResult b)
        {
            return new fsResult { _success = a._success && b._success, _messages = a.RawMessages.Concat(b.RawMessages).ToArray() };
        }
    }
}
