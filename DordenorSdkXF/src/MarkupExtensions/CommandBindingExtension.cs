/*
 * Markup extension that turns a XAML value into a binding on the TileCommand property, whose
 * converter gets a command from the Autofac container. ProvideValue captures the given Path as the
 * converter parameter, and Convert then asks IProxyCommandFactory for the command named by that
 * parameter's text.
 */
using System;
using Autofac;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace Dordenor.Sdk.XF.MarkupExtensions
{
    [ContentProperty("Path")]
    public class CommandBindingExtension : IMarkupExtension<BindingBase>
    {
        public CommandBindingExtension()
        {
            Path = ".";
        }

        public string Path { get; set; }

        protected class TileCommandConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Each conversion opens its own lifetime scope and disposes it after the call, so
                // the factory is resolved again on every conversion.
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    var commandFactory = scope.Resolve<IProxyCommandFactory>();
                    return commandFactory?.GetCommand(parameter.ToString());
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }
        }

        #region IMarkupExtension<BindingBase> Members

        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
        {
            var converter = new TileCommandConverter();
            // The caller's Path is captured here because it is overwritten just below, so a second
            // call on the same instance would pass "TileCommand" as the parameter.
            var commandName = Path;
            var source = new { TileCommand = new Command(() => { }) };

            this.Path = "TileCommand";
            var binding = new Binding(this.Path, BindingMode.Default, converter, commandName, null, source);
            return binding;
        }

        #endregion

        #region IMarkupExtension Members

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ((IMarkupExtension<BindingBase>)this).ProvideValue(serviceProvider);
        }

        #endregion
    }
}
