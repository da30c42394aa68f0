// Stand-in for the outside library ACL.Sys, which no package registry serves: only the members this
// library calls. A LocalDateTime is a wall-clock date and time; the DateTime's Kind is not used and
// no time zone conversion is made.
using System;

namespace ACL.Sys;

public readonly record struct LocalDateTime(DateTime Value) : IFormattable
{
    public static LocalDateTime FromDateTime(DateTime dateTime) => new(dateTime);

    public string ToString(string? format, IFormatProvider? formatProvider) =>
        Value.ToString(format, formatProvider);
}
