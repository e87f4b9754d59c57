#pragma warning disable 1591

namespace PosAndroid {
	
	
	/// <summary>
	/// Helper classes that expose any resources in the application.
	/// </summary>
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
	}
}
#pragma warning restore 1591
