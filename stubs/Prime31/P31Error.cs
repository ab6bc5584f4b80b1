// Stands in for Prime31's P31Error (the error object Prime31's Facebook plug-in hands to its failure events).
namespace Prime31
{
	/// <summary>
	/// This is empty here, while Prime31's error carries a message.
	/// </summary>
	public class P31Error
	{
	}
}
