/*
 * Plain data holder for an error's codename, title, message and two button labels, with no change
 * notification.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public class PvrErrorModel
    {
        public string ErrorCodename { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
        public string ButtonOkLabel { get; set; }
        public string ButtonCancelLabel { get; set; }
    }
}
