/*
 * Maps WooCommerce order status strings to OrderStatus by exact, case-sensitive match. Anything
 * else, a JSON null included, becomes Unknown.
 */
using System;
using Newtonsoft.Json.Converters;

namespace GarreMex.WooCommerceApi.Model;

using Newtonsoft.Json;

internal class OrderStatusConverter : StringEnumConverter
{
    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue,
        JsonSerializer serializer)
    {
        return ((string?)reader.Value) switch
        {
            "pending" => OrderStatus.Pending,
            "processing" => OrderStatus.Processing,
            "on-hold" => OrderStatus.OnHold,
            "partial-payment" => OrderStatus.PartialPayment,
            "completed" => OrderStatus.Completed,
            "entered-jumprun" => OrderStatus.Manifested,
            "cancelled" => OrderStatus.Cancelled,
            "refunded" => OrderStatus.Refunded,
            "failed" => OrderStatus.Failed,
            "trash" => OrderStatus.Trash,
            _ => Unknown()
        };

        // The debug line exists only in DEBUG builds; release builds return Unknown without a
        // trace.
        OrderStatus Unknown()
        {
            System.Diagnostics.Debug.WriteLine($"{reader.Value} is not a known WooCommerce OrderStatus");
            return OrderStatus.Unknown;
        }
    }
}
