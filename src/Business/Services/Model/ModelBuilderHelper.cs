/*
 * Turns an optional locale name into loader options. A blank locale selects the master language,
 * and any other value loads exactly that culture, which GetCultureInfo must recognise.
 */
using System.Globalization;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Model
{
	internal static class ModelBuilderHelper
	{
		public static LoaderOptions ResolveLoaderOptions(string locale)
		{
			if (!string.IsNullOrWhiteSpace(locale))
			{
				var loaderOptions = new LoaderOptions();
				loaderOptions.Add(LanguageLoaderOption.Specific(CultureInfo.GetCultureInfo(locale)));

				return loaderOptions;
			}

			return LanguageSelector.MasterLanguage();
		}
	}
}
