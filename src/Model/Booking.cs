/*
 * Describes one booking as read from JSON. Its timestamps are decoded from Unix time, and its
 * status is mapped from text by a dedicated converter. BookingStatusConverter matches the raw
 * string exactly and falls back to Unknown for anything else, including a JSON null.
 */
using System;
using ACL.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarreMex.WooCommerceApi.Model;

public record Booking
{
    [JsonProperty("id")]
    public int ID { get; set; }

    [JsonProperty("customer_id")]
    public int CustomerID { get; set; }

    /// <summary>
    /// As with the other dates here, a JSON boolean in place of a timestamp yields the default
    /// LocalDateTime.
    /// </summary>
    [JsonProperty("date_created")]
    [JsonConverter(typeof(UnixTimestampConverter))]
    public LocalDateTime DateCreated { get; set; }

    [JsonProperty("date_modified")]
    [JsonConverter(typeof(UnixTimestampConverter))]
    public LocalDateTime DateModified { get; set; }

    [JsonProperty("end")]
    [JsonConverter(typeof(UnixTimestampConverter))]
    public LocalDateTime End { get; set; }

    [JsonProperty("order_id")]
    public int OrderID { get; set; }

    [JsonProperty("order_item_id")]
    public int OrderItemID { get; set; }

    [JsonProperty("product_id")]
    public int ProductID { get; set; }

    [JsonProperty("resource_id")]
    public int ResourceID { get; set; }

    [JsonProperty("start")]
    [JsonConverter(typeof(UnixTimestampConverter))]
    public LocalDateTime Start { get; set; }

    [JsonProperty("status")]
    [JsonConverter(typeof(BookingStatusConverter))]
    public BookingStatus Status { get; set; }
}

internal class BookingStatusConverter : StringEnumConverter
{
    /// <summary>
    /// Three spellings of pending all map to Pending. Matching is case-sensitive, so "Paid" becomes
    /// Unknown.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        return ((string?)reader.Value) switch
        {
            "unpaid" => BookingStatus.Unpaid,
            "pending" or "pending - confirmation" or "pending-confirmation" => BookingStatus.Pending,
            "wc-partial-payment" => BookingStatus.PartialPayment,
            "paid" => BookingStatus.Paid,
            "complete" => BookingStatus.Complete,
            "cancelled" => BookingStatus.Cancelled,
            _ => Unknown()
        };

        // Debug.WriteLine is compiled in only for DEBUG builds. In release builds the unmatched
        // value goes unrecorded and only Unknown remains.
        BookingStatus Unknown()
        {
            System.Diagnostics.Debug.WriteLine($"{reader.Value} is not a known WooCommerce BookingStatus");
            return BookingStatus.Unknown;
        }
    }
}
