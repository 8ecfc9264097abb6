/*
 * Supplies a Xamarin.Forms Rectangle to be used as absolute layout settings.
 */
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Services
{
	public interface IProgressPositionConverterService
	{
		Rectangle SetAbsoluteLayoutSettings();
	}
}
