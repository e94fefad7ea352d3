// Stand-in for Android.App, which no registry serves here.
namespace Android.App
{
    public class Application : Android.Content.Context
    {
        /// <summary>
        /// The running application's context.
        /// </summary>
        public static Android.Content.Context Context { get; set; } = new Application();
    }
}
