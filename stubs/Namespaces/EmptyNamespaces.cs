// Stands in for the Arabic text fixer (ArabicSupport, RTL) and the maker's Common library: src only
// names their namespaces in using lines, so each needs one type to exist.
namespace ArabicSupport
{
	public static class ArabicSupportNamespace { }
}

namespace RTL
{
	public static class RTLNamespace { }
}

namespace Common
{
	public static class CommonNamespace { }
}
