using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// F3Sprite reads XML sprites as euc-kr, which .NET serves only once the code-page encodings are
/// registered; this does it when the assembly loads.
/// </summary>
static class F3Encoding
{
	[ModuleInitializer]
	internal static void RegisterCodePages()
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}
}
