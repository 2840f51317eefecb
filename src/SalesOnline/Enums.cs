/*
 * OrderModes values are powers of two, so modes combine bitwise, e.g. TakeAway|Delivery is 3.
 * PaymentTypes has no zero member.
 */
namespace SMART.WiSDoM.BI.Model.SalesOnline
{
    public enum OrderModes
    {
        Unknown = 0,
        TakeAway = 1,
        Delivery = 2,
        Table = 4,
        Waiter = 8,
        Kiosk = 16,
        ViewOnly = 32
    }

    public enum PaymentTypes
    {
        Later = 90103301,
        Online = 90103302,
        Points = 90103303
    }
}
