/*
 * Pulls three values out of an order item's metadata array by scanning every string token inside
 * it. A small state machine treats certain label strings as markers. The next string token after a
 * marker, wherever it sits, becomes that field's value. Nesting depth is counted so the scan stops
 * on the array's own closing bracket.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace GarreMex.WooCommerceApi.Model;

internal class OrderItemMetaDataConverter : JsonConverter<OrderItemMetaData>
{
    private enum MetaDataMode
    {
        None,
        JumperName,
        JumperBirthDate,
        HasCam
    }

    public override OrderItemMetaData? ReadJson(
        JsonReader reader, Type objectType, OrderItemMetaData? existingValue, bool hasExistingValue,
        JsonSerializer serializer)
    {
        // Any token other than an array start yields null without reading further.
        if (reader.TokenType != JsonToken.StartArray)
            return null;

        var mode = MetaDataMode.None;
        string? jumperName = null;
        // If no birthdate label is found, or its value fits no format, this stays at DateOnly's
        // default, 0001-01-01.
        DateOnly jumperBirthDate = new();
        string? hasCam = null;
        // The count starts at 1 because the reader already sits on the opening bracket. When the
        // matching EndArray brings it to 0, the loop ends with the reader on that token.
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
                    case MetaDataMode.None:
                        if (value == "Jumper Name")
                            mode = MetaDataMode.JumperName;
                        if (value == "Jumper Birthdate")
                            mode = MetaDataMode.JumperBirthDate;
                        // This is a prefix match, so any label that begins with this text selects
                        // the camera field.
                        if (value.StartsWith("Video/Photo Options"))
                            mode = MetaDataMode.HasCam;
                        break;
                    case MetaDataMode.JumperName:
                        jumperName = value;
                        mode = MetaDataMode.None;
                        break;
                    case MetaDataMode.JumperBirthDate:
                        // Example: "5/3/2024" matches d/M/yyyy and gives 5 March 2024. A repeated
                        // label overwrites the earlier value.
                        jumperBirthDate = ParseAnyDateFormat(value);
                        mode = MetaDataMode.None;
                        break;
                    case MetaDataMode.HasCam:
                        hasCam = value;
                        mode = MetaDataMode.None;
                        break;
                }
            }
        }

        return new OrderItemMetaData(jumperName, jumperBirthDate, hasCam);
    }

    public override void WriteJson(JsonWriter writer, OrderItemMetaData? value, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// ISO and day-first forms come first, then whatever else the invariant culture reads.
    /// </summary>
    private static readonly string[] DateFormats = { "yyyy-MM-dd", "d/M/yyyy", "d-M-yyyy", "d.M.yyyy" };

    private DateOnly ParseAnyDateFormat(string input)
    {
        if (DateOnly.TryParseExact(input, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            return date;

        return DateOnly.TryParse(input, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : default;
    }
}
