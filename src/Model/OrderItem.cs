/*
 * Maps one order line item from JSON, with its meta_data array converted into a single
 * OrderItemMetaData record.
 */
namespace GarreMex.WooCommerceApi.Model
{
	using System;
	using Newtonsoft.Json;

	public record OrderItem
	{
		[JsonProperty("id")]
		public int ID { get; init; }

		[JsonProperty("name")]
		public string? Name { get; init; }

		[JsonProperty("quantity")]
		public int Quantity { get; init; }

		[JsonProperty("total")]
		public string? Total { get; init; }

		[JsonProperty("price")]
		public string? ProductPrice { get; init; }

		[JsonProperty("meta_data")]
		[JsonConverter(typeof(OrderItemMetaDataConverter))]
		public OrderItemMetaData? MetaData { get; init; }
	}

	/// <summary>
	/// Jumper details come from the item's metadata. HasCam is kept as a string, and the birth date
	/// has no time part.
	/// </summary>
	public record OrderItemMetaData(string? JumperName, DateOnly JumperBirthDate, string? HasCam);
}
