/*
 * Decodes Unix timestamps, pre-1970 ones included, into LocalDateTime.
 */
using System;
using ACL.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarreMex.WooCommerceApi.Model;

internal class UnixTimestampConverter : UnixDateTimeConverter
{
    public UnixTimestampConverter() : base(allowPreEpoch: true)
    {
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        // A boolean token returns the default LocalDateTime before the base reader, which expects
        // a number or a string, ever sees it.
        if (reader.ValueType == typeof(bool))
            return default(LocalDateTime);

        var readJson = base.ReadJson(reader, objectType, existingValue, serializer)!;
        return LocalDateTime.FromDateTime((DateTime)readJson);
    }
}
