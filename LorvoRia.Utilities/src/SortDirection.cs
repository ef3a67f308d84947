namespace LorvoRia.Utilities
{
	/// <summary>
	/// Sort direction.
	/// </summary>
	public enum SortDirection
	{
		/// <summary>
		/// Sort in ascending order.
		/// </summary>
		Ascending,
		/// <summary>
		/// Sort in descending order.
		/// </summary>
		Descending
	}
}
