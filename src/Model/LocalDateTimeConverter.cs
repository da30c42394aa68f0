/*
 * Reads an ISO date string through the base converter as a DateTime, then wraps it as a
 * LocalDateTime with FromDateTime.
 */
using System;
using ACL.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarreMex.WooCommerceApi.Model;

internal class LocalDateTimeConverter : IsoDateTimeConverter
{
    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var readJson = base.ReadJson(reader, objectType, existingValue, serializer)!;
        return LocalDateTime.FromDateTime((DateTime)readJson);
    }
}
