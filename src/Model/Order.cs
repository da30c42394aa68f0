/*
 * Maps a WooCommerce order JSON object onto records through Newtonsoft.Json attributes, with
 * custom converters handling the status, both dates and the meta_data array. Money amounts stay as
 * the strings the JSON carries, so callers must parse them. Address is the nested billing block
 * and, unlike Order, has settable properties.
 */
namespace GarreMex.WooCommerceApi.Model
{
	using ACL.Sys;
	using Newtonsoft.Json;

	public record Order
	{
		[JsonProperty("id")]
		public int ID { get; init; }

		/// <summary>
		/// Status is read through OrderStatusConverter, not Newtonsoft's default enum handling.
		/// </summary>
		[JsonProperty("status")]
		[JsonConverter(typeof(OrderStatusConverter))]
		public OrderStatus Status { get; init; }

		[JsonProperty("date_created")]
		[JsonConverter(typeof(LocalDateTimeConverter))]
		public LocalDateTime CreatedAt { get; init; }

		[JsonProperty("date_modified")]
		[JsonConverter(typeof(LocalDateTimeConverter))]
		public LocalDateTime ModifiedAt { get; init; }

		[JsonProperty("billing")]
		public Address? Billing { get; init; }

		/// <summary>
		/// The meta_data array is read through OrderMetaDataConverter into one record. If the key
		/// is missing, the property stays null.
		/// </summary>
		[JsonProperty("meta_data")]
		[JsonConverter(typeof(OrderMetaDataConverter))]
		public OrderMetaData? MetaData { get; init; }

		[JsonProperty("discount_total")]
		public string? DiscountTotal { get; init; }

		[JsonProperty("total")]
		public string? Total { get; init; }

		[JsonProperty("line_items")]
		public OrderItem[]? OrderItems { get; init; }

		[JsonProperty("fee_lines")]
		public Fee[]? Fees { get; init; }

		[JsonProperty("coupon_lines")]
		public Coupon[]? Coupons { get; init; }
	}

	/// <summary>
	/// This positional record has no JSON attributes, so only the converter on Order.MetaData fills
	/// it.
	/// </summary>
	public record OrderMetaData(string VoucherCode);

	public record Address
	{
		[JsonProperty("first_name")]
		public string? FirstName { get; set; }

		[JsonProperty("last_name")]
		public string? LastName { get; set; }

		[JsonProperty("company")]
		public string? Company { get; set; }

		[JsonProperty("address_1")]
		public string? Address1 { get; set; }

		[JsonProperty("address_2")]
		public string? Address2 { get; set; }

		[JsonProperty("city")]
		public string? City { get; set; }

		[JsonProperty("state")]
		public string? State { get; set; }

		[JsonProperty("postcode")]
		public string? Postcode { get; set; }

		[JsonProperty("country")]
		public string? Country { get; set; }

		[JsonProperty("email")]
		public string? Email { get; set; }

		[JsonProperty("phone")]
		public string? Phone { get; set; }
	}
}
