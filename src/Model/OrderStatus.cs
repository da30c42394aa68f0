/*
 * Statuses an order can be read as; Unknown is the zero default.
 */
namespace GarreMex.WooCommerceApi.Model;

public enum OrderStatus
{
    Unknown,
    Pending,
    Processing,
    OnHold,
    PartialPayment,
    Completed,
    Manifested,
    Cancelled,
    Refunded,
    Failed,
    Trash
}
