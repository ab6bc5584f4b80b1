// Stands in for Prime31's FacebookSessionDefaultAudience (who sees what the app publishes).
namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		/// <summary>
		/// This stub has only one value, while Prime31's enum also has narrower audiences.
		/// </summary>
		EVERYONE
	}
}
