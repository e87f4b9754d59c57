// Stand-in for the resource designer that the Android build generates from src/Resources.
namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
        public class Id
        {
            public const int frame_container = 0x7f080000;
            public const int webview = 0x7f080001;
        }

        public class Layout
        {
            public const int activity_main = 0x7f0b0000;
        }
    }
}
