/*
 * Holds one order fee line, with name and total kept as strings.
 */
namespace GarreMex.WooCommerceApi.Model
{
	using Newtonsoft.Json;

	public record Fee
	{
		[JsonProperty("name")]
		public string? Name { get; init; }

		[JsonProperty("total")]
		public string? Total { get; init; }
	}
}
