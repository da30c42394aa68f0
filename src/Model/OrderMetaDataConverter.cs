/*
 * Scans an order's metadata array for the store-credit label and keeps the string that follows it
 * as the voucher code. It uses the same bracket-depth count as the item converter, so reading ends
 * on the array's closing EndArray.
 */
using System;
using Newtonsoft.Json;

namespace GarreMex.WooCommerceApi.Model;

internal class OrderMetaDataConverter : JsonConverter<OrderMetaData>
{
    private enum MetaDataMode
    {
        None,
        VoucherCode,
    }

    public override OrderMetaData? ReadJson(JsonReader reader, Type objectType,
        OrderMetaData? existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        if (reader.TokenType != JsonToken.StartArray)
            return null;

        var mode = MetaDataMode.None;
        string? voucherCode = null;
        int startArrayCount = 1;

        while (startArrayCount > 0 && reader.Read())
        {
            if (reader.TokenType == JsonToken.StartArray)
                ++startArrayCount;
            if (reader.TokenType == JsonToken.EndArray)
                --startArrayCount;

            if (reader.TokenType == JsonToken.String)
            {
                var value = (string)reader.Value!;

                switch (mode)
                {
                    // Only this exact label switches the mode; every other string seen while idle
                    // is ignored.
                    case MetaDataMode.None:
                        if (value == "ign_store_credit_codes")
                            mode = MetaDataMode.VoucherCode;
                        break;
                    case MetaDataMode.VoucherCode:
                        // If the label appears more than once, the last value read wins. With no
                        // label, the code stays null.
                        voucherCode = value;
                        mode = MetaDataMode.None;
                        break;
                }
            }
        }

        return new OrderMetaData(voucherCode);
    }

    public override void WriteJson(JsonWriter writer, OrderMetaData? value, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }

    private DateOnly ParseAnyDateFormat(string input)
    {
        return default;
    }
}
