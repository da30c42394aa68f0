/*
 * Tests the client against a one-shot HttpListener on loopback. CallAsync starts a client call,
 * answers its single request with canned JSON, and returns the parsed result together with the
 * path, query and Authorization header the client sent. The order and booking tests check how
 * filters become a query string, how basic credentials are sent, and how statuses, dates and meta
 * entries are read. The remaining tests check the PerPage bounds and the parsing of jumper birth
 * dates.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ACL.Sys;
using GarreMex.WooCommerceApi;
using GarreMex.WooCommerceApi.Model;
using Newtonsoft.Json;
using Xunit;

namespace WooCommerceApi.Tests;

public class WooCommerceApiClientTests
{
    /// <summary>
    /// The expected value for both the order creation time and the booking start; the listings
    /// carry it as an ISO string and as Unix seconds.
    /// </summary>
    private static readonly LocalDateTime March1 = LocalDateTime.FromDateTime(new DateTime(2024, 3, 1, 10, 20, 30));

    /// <summary>
    /// Answers the client's one request with the given JSON from a listener on 127.0.0.1 and
    /// returns what the client made of it, with the path, query and Authorization header it sent.
    /// </summary>
    private static async Task<(T Result, string? PathAndQuery, string? Authorization)> CallAsync<T>(
        string json, Func<WooCommerceApiClient, Task<T>> call)
    {
        // Binding to port 0 lets the system pick a free port; the probe is then stopped so
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();

        using var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();

        // The call is started before waiting for the request so that the request actually arrives,
        // and it is awaited only after the response is closed.
        var result = call(new WooCommerceApiClient(url, "user", "secret"));
        var context = await listener.GetContextAsync();
        var body = Encoding.UTF8.GetBytes(json);
        await context.Response.OutputStream.WriteAsync(body);
        // Closing the response ends the body, which lets the client finish reading the JSON.
        context.Response.Close();

        return (await result, context.Request.RawUrl, context.Request.Headers["Authorization"]);
    }

    [Fact]
    public async Task GetOrdersAsync_SendsFiltersAndAuthentication_AndReadsOrders()
    {
        const string json = """
            [{"id":11,"status":"processing","date_created":"2024-03-01T10:20:30","total":"250.00",
              "billing":{"first_name":"Ana","email":"ana@example.com"},
              "meta_data":[{"id":1,"key":"ign_store_credit_codes","value":"VOUCHER1"}],
              "line_items":[{"id":3,"name":"Tandem","quantity":1,"total":"200.00","meta_data":[
                {"id":4,"key":"Jumper Name","value":"Ana Diaz"},
                {"id":5,"key":"Video/Photo Options (+50)","value":"Video"}]}],
              "fee_lines":[{"name":"Weight","total":"20.00"}],
              "coupon_lines":[{"code":"spring","discount":"10.00"}]},
             {"id":12,"status":"awaiting-weather"}]
            """;
        var filters = new FilterProperties
        {
            Page = 2, PerPage = 5, After = LocalDateTime.FromDateTime(new DateTime(2024, 1, 2, 3, 4, 5)),
            Include = new[] { 7, 9 }
        };

        var (orders, pathAndQuery, authorization) = await CallAsync(json, c => c.GetOrdersAsync(filters));

        // Query parameters follow the order page, per_page, after, include; After is written
        // without an offset and Include is joined with commas.
        Assert.Equal("/wp-json/wc/v3/orders?page=2&per_page=5&after=2024-01-02T03:04:05&include=7,9", pathAndQuery);
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:secret")), authorization);
        Assert.Equal(2, orders.Length);
        var order = orders[0];
        Assert.Equal(OrderStatus.Processing, order.Status);
        // A status string with no matching member reads as Unknown instead of failing.
        Assert.Equal(OrderStatus.Unknown, orders[1].Status);
        Assert.Equal(March1, order.CreatedAt);
        Assert.Equal("250.00", order.Total);
        Assert.Equal("ana@example.com", order.Billing!.Email);
        // The voucher comes from the order meta entry keyed ign_store_credit_codes.
        Assert.Equal("VOUCHER1", order.MetaData!.VoucherCode);
        Assert.Equal("Ana Diaz", order.OrderItems![0].MetaData!.JumperName);
        // HasCam holds the raw value of the video and photo option entry, not a boolean.
        Assert.Equal("Video", order.OrderItems[0].MetaData!.HasCam);
        Assert.Equal("20.00", order.Fees![0].Total);
        Assert.Equal("spring", order.Coupons![0].Code);
        Assert.Equal("10.00", order.Coupons[0].Discount);
    }

    [Fact]
    public async Task GetBookingsAsync_ReadsUnixTimestampsAndStatuses()
    {
        const string json = """
            [{"id":21,"status":"paid","start":1709288430,"end":1709292030,"date_created":false,"order_id":11},
             {"id":22,"status":"pending-confirmation","start":1709288430}]
            """;

        var (bookings, pathAndQuery, _) = await CallAsync(json, c => c.GetBookingsAsync(new FilterProperties()));

        // Empty filters add no query string at all.
        Assert.Equal("/wp-json/wc-bookings/v1/bookings", pathAndQuery);
        Assert.Equal(BookingStatus.Paid, bookings[0].Status);
        // A hyphenated status such as pending-confirmation is expected to map to Pending.
        Assert.Equal(BookingStatus.Pending, bookings[1].Status);
        Assert.Equal(March1, bookings[0].Start);
        Assert.Equal(LocalDateTime.FromDateTime(new DateTime(2024, 3, 1, 11, 20, 30)), bookings[0].End);
        // A date sent as false reads as the default LocalDateTime.
        Assert.Equal(default, bookings[0].DateCreated);
        Assert.Equal(11, bookings[0].OrderID);
    }

    [Fact]
    public void PerPage_OutsideOneToHundred_Throws()
    {
        // 100 is accepted, while 0 and 101 throw ArgumentException at assignment.
        Assert.Throws<ArgumentException>(() => new FilterProperties { PerPage = 0 });
        Assert.Throws<ArgumentException>(() => new FilterProperties { PerPage = 101 });
        Assert.Equal(100, new FilterProperties { PerPage = 100 }.PerPage);
    }

    /// <summary>
    /// Slash dates are read day first, so 5/3/1990 becomes 5 March; text that is not a date yields
    /// DateOnly's default instead of an exception.
    /// </summary>
    [Theory]
    [InlineData("1990-05-17", "1990-05-17")]
    [InlineData("5/3/1990", "1990-03-05")]
    [InlineData("May 17, 1990", "1990-05-17")]
    [InlineData("not a date", "0001-01-01")]
    public void OrderItem_ReadsJumperBirthDate(string value, string expected)
    {
        var item = JsonConvert.DeserializeObject<OrderItem>(
            $$$"""{"meta_data":[{"key":"Jumper Birthdate","value":"{{{value}}}"}]}""");

        Assert.Equal(DateOnly.Parse(expected, CultureInfo.InvariantCulture), item!.MetaData!.JumperBirthDate);
    }
}
