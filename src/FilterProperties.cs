/*
 * Holds optional query filters for list requests and turns them into a URL query string. The
 * properties are init-only, so a filter set is fixed once built. GetFilterString walks the
 * properties in a fixed order, skips any left at its default, and joins the rest with '&' after a
 * leading '?'. The client appends that string directly to an endpoint path, so a null result
 * leaves the path bare.
 */
using System;
using System.Text;
using ACL.Sys;

namespace GarreMex.WooCommerceApi;

public record FilterProperties
{
    private readonly int _page;
    private int _perPage;
    private readonly LocalDateTime _after;
    private readonly LocalDateTime _before;
    private readonly LocalDateTime _modifiedAfter;
    private readonly LocalDateTime _modifiedBefore;
    private readonly int[]? _exclude;
    private readonly int[]? _include;

    public int Page
    {
        get => _page;
        init => _page = value;
    }

    public int PerPage
    {
        get => _perPage;
        // The range check runs only when PerPage is assigned; if it is never set it stays 0 and is
        // left out of the query.
        init
        {
            if (value is < 1 or > 100)
                throw new ArgumentException(
                    "PerPage must be between 1 (inclusive) and 100 (inclusive)");

            _perPage = value;
        }
    }

    public LocalDateTime After
    {
        get => _after;
        init => _after = value;
    }

    public LocalDateTime Before
    {
        get => _before;
        init => _before = value;
    }

    public LocalDateTime ModifiedAfter
    {
        get => _modifiedAfter;
        init => _modifiedAfter = value;
    }

    public LocalDateTime ModifiedBefore
    {
        get => _modifiedBefore;
        init => _modifiedBefore = value;
    }

    public int[]? Exclude
    {
        get => _exclude;
        init => _exclude = value;
    }

    public int[]? Include
    {
        get => _include;
        init => _include = value;
    }

    /// <summary>
    /// The flag and the builder are passed by ref so the flag set here carries across calls. Only
    /// the first pair appended goes in without a leading '&amp;'.
    /// </summary>
    private static void _Append(string s, ref (bool hasAnyFilters, StringBuilder result) accumulator)
    {
        if (accumulator.hasAnyFilters)
            accumulator.result.Append('&');

        accumulator.result.Append(s);
        accumulator.hasAnyFilters = true;
    }

    /// <summary>
    /// Example: Page = 2 and PerPage = 50 give "?page=2&amp;per_page=50"; Include = [3, 7] on its
    /// own gives "?include=3,7".
    /// </summary>
    internal string? GetFilterString()
    {
        (bool hasAnyFilters, StringBuilder result) queryString = (false, new StringBuilder("?"));

        if (Page != default)
            _Append($"page={Page}", ref queryString);

        if (PerPage != default)
            _Append($"per_page={PerPage}", ref queryString);

        if (After != default)
            _Append($"after={After:s}", ref queryString);

        if (Before != default)
            _Append($"before={Before:s}", ref queryString);

        if (ModifiedAfter != default)
            _Append($"modified_after={ModifiedAfter:s}", ref queryString);

        if (ModifiedBefore != default)
            _Append($"modified_before={ModifiedBefore:s}", ref queryString);

        if (Exclude != default)
            _Append($"exclude={string.Join(',', Exclude)}", ref queryString);

        if (Include != default)
            _Append($"include={string.Join(',', Include)}", ref queryString);

        // Returns null rather than a lone "?" when nothing was appended.
        return !queryString.hasAnyFilters ? default : queryString.result.ToString();
    }
}
