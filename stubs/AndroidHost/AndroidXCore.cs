// Stand-in for the Xamarin.AndroidX.Core bindings: the insets members that src/ calls.
namespace AndroidX.Core.Graphics
{
    public record Insets(int Left, int Top, int Right, int Bottom);
}

namespace AndroidX.Core.View
{
    public class WindowInsetsCompat
    {
        private Android.Views.WindowInsets insets;

        public static WindowInsetsCompat ToWindowInsetsCompat(Android.Views.WindowInsets insets)
        {
            return new WindowInsetsCompat { insets = insets };
        }

        public Graphics.Insets GetInsets(int typeMask)
        {
            // Only system bars are known here; other masks give zero insets, unlike AndroidX.
            return (typeMask & Type.SystemBars()) != 0 ? insets.SystemBarInsets : new Graphics.Insets(0, 0, 0, 0);
        }

        public static class Type
        {
            public static int SystemBars()
            {
                return 1;
            }
        }
    }
}
