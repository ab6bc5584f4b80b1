// Stands in for Prime31's HTTPVerb (the verb of a Facebook graph request).
namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST,
		DELETE
	}
}
