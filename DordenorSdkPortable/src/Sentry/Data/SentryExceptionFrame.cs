/*
 * One stack frame of a reported exception: file, line, column, type and method, and whether the code is the app's own.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryExceptionFrame
    {
        public SentryExceptionFrame(StackFrame frame)
        {
            if (frame == null)
            {
                return;
            }

            var lineNumber = frame.GetFileLineNumber();
            this.Filename = frame.GetFileName();
            this.LineNumber = lineNumber != 0 ? lineNumber : frame.GetILOffset();
            this.ColumnNumber = frame.GetFileColumnNumber();

            var method = frame.GetMethod();
            if (method != null)
            {
                this.Module = method.DeclaringType?.FullName;
                this.Function = method.Name;
            }

            this.InApp = this.Module != null && !this.Module.StartsWith("System.") && !this.Module.StartsWith("Microsoft.");
        }

        [JsonProperty(PropertyName = "filename", NullValueHandling = NullValueHandling.Ignore)]
        public string Filename { get; set; }

        [JsonProperty(PropertyName = "function", NullValueHandling = NullValueHandling.Ignore)]
        public string Function { get; set; }

        [JsonProperty(PropertyName = "module", NullValueHandling = NullValueHandling.Ignore)]
        public string Module { get; set; }

        [JsonProperty(PropertyName = "lineno")]
        public int LineNumber { get; set; }

        [JsonProperty(PropertyName = "colno")]
        public int ColumnNumber { get; set; }

        [JsonProperty(PropertyName = "in_app")]
        public bool InApp { get; set; }

        public override string ToString()
        {
            var text = $"{this.Module}.{this.Function}";
            return string.IsNullOrEmpty(this.Filename) ? text : $"{text} in {this.Filename}:line {this.LineNumber}";
        }
    }
}
