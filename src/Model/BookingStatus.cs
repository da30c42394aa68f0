/*
 * Statuses a booking can be read as; Unknown is the zero default.
 */
namespace GarreMex.WooCommerceApi.Model;

public enum BookingStatus
{
    Unknown,
    Unpaid,
    Pending,
    PartialPayment,
    Paid,
    Complete,
    Cancelled
}
