/*
 * Markup extension that returns a translated string from the IStringsService stored under the
 * "Strings" application resource. When Parameters is given, it is parsed into an ExpandoObject of
 * name-value pairs that goes along with Key for formatting.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Logging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dordenor.Sdk.XF.MarkupExtensions
{
    [ContentProperty("Key")]
    public class Translation : IMarkupExtension
    {
        /// <summary>
        /// Gets or sets the key.
        /// This is the only required part ot the MarkupText.
        /// It is the MessageId that you define in your string resources.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }
        
        /// <summary>
        /// Gets or sets the parameters.
        /// This is an optional string of parameters which can contain replacements.
        /// You can specify the parameters according to
        /// https://referencesource.microsoft.com/#mscorlib/system/dynamic/expandoobject.cs
        /// => ExpandoObject
        /// </summary>
        /// <value>The parameters.</value>
        public string Parameters { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // The lookup runs on every ProvideValue, so the service must already be in
            // Application.Current.Resources when the XAML is loaded.
            var stringProvider = Application.Current.Resources["Strings"] as IStringsService;
            Contract.Requires<ArgumentNullException>(
                stringProvider != null,
                "IStringService isn't not added to the Application.Resources.");

            Contract.Requires<ArgumentException>(!string.IsNullOrWhiteSpace(Key), "Specify Key in case of usage StringsExtension");

            string result;
            if (!string.IsNullOrWhiteSpace(Parameters))
            {
                var expando = new ExpandoObject();
                ICollection<KeyValuePair<string, object>> dictionary = expando;
                // Pairs are separated by '|' and split on '='. For example, "unit=kg|count=3"
                // yields unit="kg" and count="3". Values stay strings, and spaces are not trimmed.
                var parameters = Parameters.Split('|');
                foreach (var keyValuePair in parameters)
                {
                    var split = keyValuePair.Split('=');
                    // Entries without exactly one '=', such as "flag" or "a=b=c", are skipped
                    // without error.
                    if (split.Length == 2)
                    {
                        dictionary.Add(new KeyValuePair<string, object>(split[0], split[1]));
                    }
                }
                // The cast to object makes the expando bind to the overload that takes one object
                // argument.
                result = stringProvider.Format(Key, (object)expando);
            }
            else
            {
                result = stringProvider.Format(Key);
            }

            return result;
        }
    }
}
