// Stand-in for UnityEngine.WWW: there is no network, so a request sends nothing and is done at once.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url, WWWForm form) { Debug.Log("www: no network, nothing sent"); }

        public bool isDone { get { return true; } }
        /// <summary>
        /// The response text is always empty, because nothing is received.
        /// </summary>
        public string text { get { return ""; } }
        public override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
    }
}
