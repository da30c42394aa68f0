namespace GarreMex.WooCommerceApi.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Coupon line with code and discount string.
	/// </summary>
	public record Coupon
	{
		[JsonProperty("code")]
		public string? Code { get; init; }

		[JsonProperty("discount")]
		public string? Discount { get; init; }
	}
}
