// Lists a shop's orders and bookings: dotnet run --project example -- URL USER PASSWORD [PER_PAGE]
using System;
using GarreMex.WooCommerceApi;
using GarreMex.WooCommerceApi.Model;

// Positional arguments are the shop URL, user name and password; with fewer than three, this
// throws before any request is sent.
var client = new WooCommerceApiClient(args[0], args[1], args[2]);
// Without a fourth argument no filters are sent; a PerPage outside 1 to 100 throws
// ArgumentException.
var filters = args.Length > 3 ? new FilterProperties { PerPage = int.Parse(args[3]) } : null;

foreach (var order in await client.GetOrdersAsync(filters))
{
    Console.WriteLine($"Order {order.ID} {order.Status} created {order.CreatedAt:s} total {order.Total} " +
        $"voucher {order.MetaData?.VoucherCode}");
    // Orders without line items print only their header line.
    foreach (var item in order.OrderItems ?? Array.Empty<OrderItem>())
        Console.WriteLine($"  {item.Name}: jumper {item.MetaData?.JumperName}, " +
            $"born {item.MetaData?.JumperBirthDate:o}, camera {item.MetaData?.HasCam}");
}

// Bookings are fetched with the same page size as orders.
foreach (var booking in await client.GetBookingsAsync(filters))
    Console.WriteLine($"Booking {booking.ID} {booking.Status} {booking.Start:s} to {booking.End:s} " +
        $"order {booking.OrderID}");
