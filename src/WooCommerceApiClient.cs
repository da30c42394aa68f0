/*
 * Fetches orders and bookings from the store's REST endpoints with HTTP Basic authentication and
 * deserializes the JSON body into model arrays. Each public call appends any filter string to its
 * path and goes through GetApiInfoAsync, which sends one GET and reads the whole body.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GarreMex.WooCommerceApi.Model;

namespace GarreMex.WooCommerceApi;

public class WooCommerceApiClient
{
    /// <summary>
    /// One HttpClient is shared by every instance, so connections are reused across clients.
    /// </summary>
    private static readonly HttpClient Client = new();

    private readonly string Url;
    private readonly string User;
    private readonly string Password;

    public WooCommerceApiClient(string url, string user, string password)
    {
        Url = url;
        User = user;
        Password = password;
    }

    public async Task<Order[]> GetOrdersAsync(FilterProperties? filters = default)
    {
        // With no filters, the null-conditional call yields null and the concatenation adds
        // nothing.
        var orders = await GetApiInfoAsync<Order[]>("wp-json/wc/v3/orders" + filters?.GetFilterString());
        return orders ?? Array.Empty<Order>();
    }

    public async Task<Booking[]> GetBookingsAsync(FilterProperties? filters = default)
    {
        var bookings =
            await GetApiInfoAsync<Booking[]>("wp-json/wc-bookings/v1/bookings" + filters?.GetFilterString());
        return bookings ?? Array.Empty<Booking>();
    }

    private async Task<T?> GetApiInfoAsync<T>(string path)
    {
        // Url is joined to the path with no separator, so it must end with '/' to form a valid
        // address.
        using var request = new HttpRequestMessage(HttpMethod.Get, Url + path);
        request.Headers.Add("Authorization",
            "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password)));

        using var response = await Client.SendAsync(request);
        // An error answer (such as 401 with an error object) throws HttpRequestException here.
        response.EnsureSuccessStatusCode();
        var json = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<T>(json);
    }
}
