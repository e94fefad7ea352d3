/*
 * Looks up an app string resource whose name equals the given text and returns the text unchanged
 * when none exists.
 */
using Android.App;
using System.Text;

namespace QuasaNor.Client
{
    public static class LocalizationExtensions
    {
        public static string Translate(this string translate)
        {
            var resourceId = Application.Context.Resources.GetIdentifier(translate, "string", Application.Context.PackageName);
            // GetIdentifier returns 0 when no resource of that name matches.
            if (resourceId != 0)
            {
                return Application.Context.Resources.GetString(resourceId);
            }

            return translate;
        }
    }
}
