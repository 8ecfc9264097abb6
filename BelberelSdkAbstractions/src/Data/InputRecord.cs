/*
 * The programme a recording request was about, as shown in error messages.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class InputRecord
    {
        public string Title { get; set; }

        public string Time { get; set; }

        public string Channel { get; set; }
    }
}
