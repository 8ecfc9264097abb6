/*
 * Loads per-module translation tables from JSON files embedded as assembly resources and turns
 * "Module.Key" lookups into finished text. RegisterStrings must run before Format: it reads a
 * module's default-language file, extends it with the file for the app language when one exists,
 * and stores the merged table under the module name. Format looks the key up, expands plural
 * groups through an IPluralTextService resolved by language, and fills placeholders with
 * SmartFormat. The appLanguage and isReadingSingleString fields carry state between the resource
 * loader, the single-string reader and the plural-service resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Sdk.Portable.Utils;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
  public class StringsService : IStringsService
  {
    /// <summary>
    /// Module name to (translation key to text); stays null until RegisterStrings is called with a
    /// non-blank resource folder.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> modulesTranslations;
    private ILifetimeScope scope;
    private ILocalizationService localizationService;
    private AppSettings appSettings;
    private IPluralTextService pluralTextService;
    /// <summary>
    /// Two-letter language chosen by the last resource load; it also names the plural service to
    /// resolve.
    /// </summary>
    private string appLanguage;
    /// <summary>
    /// Set only while GetSimpleStringFromLanguage reads a file, so that the read does not force the
    /// process culture.
    /// </summary>
    private bool isReadingSingleString;

    /// <summary>
    /// A stored value equal to this marker makes Format return an empty string, unlike a missing
    /// key, which comes back in braces.
    /// </summary>
    private const string emptyTranslationFormat = "<*empty*>";
    /// <summary>
    /// Matches a plural group such as "{{count}{rule}{# item}{# items}}": an inner number
    /// placeholder followed by any number of further brace parts.
    /// </summary>
    private const string regexMatchPluralGroup = @"\{(\{\w*\})(\{(# )?\w*\})*\}";
    private const string regexMatchPluralFormat = @"(\{(# )?\w*\})";
    private const string regexMatchSingleFormat = @"(\{\w*\})";
    public StringsService(ILifetimeScope scope, ILocalizationService localizationService, AppSettings appSettings)
    {
      this.scope = scope;
      this.localizationService = localizationService;
      this.appSettings = appSettings;
    }

    public string Format(string key)
    {
      return Format(key, null);
    }

    /// <summary>
    /// Resolves "Module.Key" in three cases: the empty marker gives "", a missing key gives
    /// "{Module.Key}", and any other text is pluralised and then formatted with dynamicDataObject
    /// when that object is given.
    /// </summary>
    public string Format(string key, object dynamicDataObject)
    {
      var format = FindFormat(key);

      if (format == emptyTranslationFormat)
      {
        format = string.Empty;
      }
      else if (key != format)
      {
        //try to manage possible plurals
        if (format.Contains("{{"))
        {
          // Plural groups are expanded before SmartFormat runs so that the placeholders they
          // leave, such as "{count}", are still filled in the next step.
          format = ManagePluralTranslations(format, dynamicDataObject);
        }

        if (dynamicDataObject != null)
        {
          format = SmartFormat.Smart.Format(format, dynamicDataObject);
        }
      }
      else
      {
        //no translation case - we can pass something like {34*&^#%234} to avoid this case
        format = "{" + format + "}";
      }
      return format;
    }

    /// <summary>
    /// Reads one string for a given language straight from an assembly's resources, without
    /// registering or caching the table; the stringKey part after the first dot is the lookup key.
    /// </summary>
    public string GetSimpleStringFromLanguage(string stringKey, Assembly assembly, string cultureInfoLanguage, string stringsAssemblyDir)
    {
      string translation = string.Empty;
      var previousAppLanguage = appLanguage;
      Dictionary<string, string> translations;
      isReadingSingleString = true;
      try
      {
        translations = GetStringsFromResources(assembly, cultureInfoLanguage, stringsAssemblyDir);
      }
      finally
      {
        isReadingSingleString = false;
        // The load overwrites appLanguage, so it is restored here even when the load throws,
        // leaving the registered language untouched.
        appLanguage = previousAppLanguage;
      }
      if (translations != null)
      {
        var formatParts = stringKey.Split('.');
        translation = translations?.FirstOrDefault(k => k.Key == formatParts[1]).Value;
      }

      if (string.IsNullOrEmpty(translation))
      {
        // Same fallback as Format: "Mod.Title" with no translation comes back as "{Mod.Title}".
        translation = $"{{{stringKey}}}";
      }
      return translation;
    }

    /// <summary>
    /// A blank folder skips registration. Registering the same key again replaces the earlier
    /// table.
    /// </summary>
    public void RegisterStrings(string key, Assembly assembly, string forceCultureInfoLanguage, string stringsAssemblyDir)
    {
      if (string.IsNullOrWhiteSpace(stringsAssemblyDir))
      {
        return;
      }

      var strings = GetStringsFromResources(assembly, forceCultureInfoLanguage, stringsAssemblyDir);
      // The dictionary is created even when no strings load, so a later FindFormat passes its
      // registration check and falls back to returning the key.
      if (modulesTranslations == null)
      {
        modulesTranslations = new Dictionary<string, Dictionary<string, string>>();
      }

      if (strings == null || !strings.Any())
      {
        return;
      }

      modulesTranslations[key] = strings;
    }

    /// <summary>
    /// Splits on dots and uses parts 0 and 1 as module and key, so "A.B.C" looks up module "A" and
    /// key "B". An unknown module or key, or an empty value, returns the key itself.
    /// </summary>
    private string FindFormat(string key)
    {
      Contract.Requires<ArgumentException>(key.Contains(@"."), @"Format must be build in way: ModuleName.TranslationKey");
      Contract.Requires<ArgumentNullException>(modulesTranslations != null, "Register at least one module before using StringsService.Format() method.");

      string result = string.Empty;
      if (modulesTranslations != null)
      {
        var formatParts = key.Split('.');
        result = modulesTranslations?.FirstOrDefault(d => d.Key == formatParts[0]).Value?.FirstOrDefault(k => k.Key == formatParts[1]).Value;
      }

      if (string.IsNullOrEmpty(result))
      {
        result = key; // -> {key}
      }
      return result;
    }

    /// <summary>
    /// Returns null when the assembly holds no ".json" resource under "AssemblyName.folder".
    /// Otherwise it always starts from the default-language file, which must exist. It also sets
    /// appLanguage as a side effect.
    /// </summary>
    private Dictionary<string, string> GetStringsFromResources(Assembly assembly, string forceCultureInfoLanguage, string stringsAssemblyDir)
    {
      var stringsFolderName = $"{assembly.GetName().Name}.{stringsAssemblyDir}";
      var customFilesPaths = assembly.GetManifestResourceNames().Where(r => r.StartsWith(stringsFolderName, StringComparison.CurrentCultureIgnoreCase) && r.EndsWith(".json", StringComparison.CurrentCultureIgnoreCase)).ToArray();
      if (!customFilesPaths.Any())
      {
        return null;
      }

      // A blank DefaultCultureInfoLanguage setting falls back to "en".
      var defaultAppCultureInfoLanguage = string.IsNullOrWhiteSpace(appSettings.DefaultCultureInfoLanguage) ? "en" : appSettings.DefaultCultureInfoLanguage;
      var defFilePath = GetPathForLanguage(customFilesPaths, defaultAppCultureInfoLanguage); //file default strings.json or strings_en.json

      Contract.Requires<ArgumentNullException>(!string.IsNullOrWhiteSpace(defFilePath), "Default file strings.json is required in case of usage strings! Module: \r\n" +
                              "If operation was intented for this module, make sure that all strings files are builded as EmbeddedResource.");

      Dictionary<string, string> strings;
      strings = FileUtil.ReadJObjectFromResource<Dictionary<string, string>>(assembly, defFilePath);

      appLanguage = forceCultureInfoLanguage;
      var appCultureRegion = forceCultureInfoLanguage;
      if (string.IsNullOrWhiteSpace(appLanguage))
      {
        appCultureRegion = localizationService.GetApplicationLanguage();
        // Culture names are cut to two letters, for example "pl-PL" becomes "pl"; a name shorter
        // than two characters would make Substring throw.
        appLanguage = appCultureRegion.Substring(0, 2);
      }

      var filePath = GetPathForLanguage(customFilesPaths, appCultureRegion);
      //mamy zdefiniowany jezyk dla OS i jezyk jest inny niz domyslny
      if ((!defaultAppCultureInfoLanguage.StartsWith(appLanguage, StringComparison.InvariantCultureIgnoreCase)) && !string.IsNullOrWhiteSpace(filePath))
      {
        //roszerzamy tlumaczenia - reczne tlumaczenia maja pierwszenstwo
        strings.Extend(FileUtil.ReadJObjectFromResource<Dictionary<string, string>>(assembly, filePath)); //file strings_XX.json
      }
      else
      {
        if (!isReadingSingleString)
        {
          localizationService.ForceCultureInfo(defaultAppCultureInfoLanguage); //jest to wymagane do poprawnego dzialania DateTime.ToString() dla natywnego jezyka
        }
        appLanguage = defaultAppCultureInfoLanguage.Substring(0, 2);

      }
      return strings;
    }

    /// <summary>
    /// The language text is used as a regex pattern and may match anywhere in the resource name, so
    /// "pl" matches "...strings_pl.json" and "pl-PL" matches "...strings_pl-PL.json".
    /// </summary>
    private bool IsCultureMatch(string searchText, string text)
    {
      return Regex.IsMatch(searchText, text + ".json", RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Tries the full culture first and then its first two letters: for "de-AT" it looks for
    /// "de-AT.json" and then "de.json". Returns null if neither is found.
    /// </summary>
    private string GetPathForLanguage(string[] customFilesPaths, string language)
    {
      var filePath = customFilesPaths.FirstOrDefault(s => IsCultureMatch(s, language));
      if (string.IsNullOrWhiteSpace(filePath))
      {
        filePath = customFilesPaths.FirstOrDefault(s => IsCultureMatch(s, language.Substring(0, 2)));
      }
      return filePath;
    }

    /// <summary>
    /// For each plural group, the first part gives the number, the second part gives the rule, and
    /// the remaining parts are the forms. With count=3 and "{# apples}" chosen, "#" becomes "3".
    /// Groups whose number does not parse as an int, or that have fewer than two parts, stay
    /// unchanged.
    /// </summary>
    private string ManagePluralTranslations(string translationFormat, object dynamicDataObject)
    {
      if (dynamicDataObject == null)
      {
        return translationFormat;
      }

      //get plural text service
      ResolvePluralTextService();

      var pluralGroupsLists = Regex.Matches(translationFormat, regexMatchPluralGroup);
      foreach (var pluralGroup in pluralGroupsLists)
      {
        var pluralFormatsList = Regex.Matches(pluralGroup.ToString(), regexMatchPluralFormat);
        if (pluralFormatsList.Count >= 2)
        {
          //take plural number
          var numberFormat = pluralFormatsList[0].ToString();
          var number = SmartFormat.Smart.Format(numberFormat, dynamicDataObject);
          int num = 0;
          if (int.TryParse(number.ToString(), out num))
          {
            List<string> pluralForms = new List<string>();
            for (int i = 2; i < pluralFormatsList.Count; i++)
            {
              pluralForms.Add(pluralFormatsList[i].ToString().RemoveBracelets());
            }

            var pluralFormula = pluralFormatsList[1].ToString().RemoveBracelets();
            var resultString = pluralTextService.PluralizeText(num, pluralFormula, pluralForms.ToArray()).Replace("#", number);
            translationFormat = translationFormat.Replace(pluralGroup.ToString(), resultString);
          }
        }
      }
      return translationFormat;
    }

    /// <summary>
    /// The service is resolved once per instance, using the appLanguage at first use: a service
    /// registered under that name if present, otherwise the default registration.
    /// </summary>
    private void ResolvePluralTextService()
    {
      if (pluralTextService != null)
      {
        return;
      }

      pluralTextService = scope.ResolveOptionalNamed<IPluralTextService>(appLanguage);
      if (pluralTextService == null)
      {
        pluralTextService = scope.Resolve<IPluralTextService>();
      }
    }
  }
}
