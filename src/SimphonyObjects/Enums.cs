/*
 * Defines codes for allergens, check status, condiment modes, consumables, items, menus, orders,
 * payments and requests. Every member has an explicit number, so stored integers map to names by
 * value, not by declaration order.
 */
namespace SMART.WiSDoM.BI.Model.SimphonyObjects
{
    public enum ALLERGEN_TYPE
    {
        /// <summary>
        /// The values run contiguously from 100 through 127, 28 members in all, so subtracting 100
        /// gives a 0-based index.
        /// </summary>
        CELERY = 100,
        GLUTEN = 101,
        CRUSTACEANS = 102,
        FISH = 103,
        EGGS = 104,
        LUPIN = 105,
        MILK = 106,
        MOLLUSCS = 107,
        MUSTARD = 108,
        NUTS = 109,
        PEANUTS = 110,
        SESAME = 111,
        SOYA = 112,
        SULPHITES = 113,
        ALMONDS = 114,
        BARLEY = 115,
        BRAZIL_NUTS = 116,
        CASHEW = 117,
        HAZELNUTS = 118,
        KAMUT = 119,
        MACADAMIA = 120,
        OATS = 121,
        PECAN = 122,
        PISTACHIOS = 123,
        RYE = 124,
        SPELT = 125,
        WALNUTS = 126,
        WHEAT = 127
    }

    /// <summary>
    /// RUSH, VIP and AUTOFIRE are distinct powers of two and can be combined with |, e.g. RUSH|VIP
    /// is 3. There is no Flags attribute, so such a combination prints as a number.
    /// </summary>
    public enum CHECK_STATUS_BIT
    {
        DEFAULT = -1,
        BLANK = 0,
        RUSH = 1,
        VIP = 2,
        AUTOFIRE = 16
    }

    public enum CONDIMENT_MODE_TYPE
    {
        MODE_1 = 1,
        MODE_2 = 2,
        MODE_3 = 3,
        MODE_4 = 4
    }

    public enum CONSUMABLE_TYPE
    {
        ALCOHOL = 1,
        HALAL = 2,
        KOSHER = 3,
        VEGAN = 4,
        VEGETARIAN = 5
    }

    public enum ITEM_TYPE
    {
        PRODUCT = 1
    }

    public enum MenuTypeEnum
    {
        /// <summary>
        /// Starts at 0, so an unset field reads as DELIVERY_AND_PICKUP.
        /// </summary>
        DELIVERY_AND_PICKUP = 0,
        DELIVERY = 1,
        EAT_IN = 2,
        PICKUP = 3
    }

    public enum ORDER_STATUS
    {
        /// <summary>
        /// The main steps are spaced ten apart. FAILED (120) and the two finer failures (121, 124)
        /// sit above every other status, so status &gt;= FAILED selects only failures.
        /// </summary>
        PARSED = 1, // after being received by receiver
        RECEIVED = 2,
        NEW = 10,
        ACCEPTED = 20,
        REJECTED = 30,
        PRINTED = 40,
        PREPARING = 50,
        PREPARED = 60,
        READY_FOR_PICKUP = 70,
        IN_DELIVERY = 80,
        FINALIZED = 90,
        CANCEL = 100, // requesting to cancel the order
        CANCELED = 110,
        FAILED = 120,
        POS_RECEIVED_FAILED = 121,
        PARSE_FAILED = 124
    }

    public enum ORDER_STATUS_WC
    {
        /// <summary>
        /// Uses large fixed codes instead of small ordinals and has no zero member, so
        /// default(ORDER_STATUS_WC) is an unnamed 0.
        /// </summary>
        NEW = 90103001,
        REJECTED = 90103002,
        ACCEPTED = 90103003,
        DELIVERED = 90103004,
        PAID = 90103005,
        UNKNOWN = 90103010
    }

    public enum ORDER_TYPE
    {
        /// <summary>
        /// PICKUP is 1 here but 3 in MenuTypeEnum, so convert between the two by name rather than
        /// by casting the int. This enum has no zero member.
        /// </summary>
        PICKUP = 1,
        DELIVERY = 2,
        EAT_IN = 3
    }

    public enum PAYMENT_TYPE
    {
        /// <summary>
        /// Starts at 0, so an unset PAYMENT_TYPE field reads as CREDIT_CARD_ONLINE.
        /// </summary>
        CREDIT_CARD_ONLINE = 0, // online credit card payment
        CASH = 1, // eat in, pay cash
        ON_DELIVERY = 2, // eat in, credit card
        PAID_ONLINE = 3, // prepaid
        CREDIT_CARD_AT_THE_DOOR = 4,
        PIN_AT_THE_DOOR = 5,
        VOUCHER_AT_THE_DOOR = 6,
        CHECK = 7, // reminiscence, cannot pay with this method
        BANK_CONTACT = 8,
        OTHER_UNKNOWN = 9
    }

    public enum REQUEST_TYPE
    {
        /// <summary>
        /// The numbers are not in declaration order and skip 4, 6 and 8. Casting one of those gaps
        /// yields a value that matches no member, which Enum.IsDefined can detect.
        /// </summary>
        GET_CONFIGURATION_EX = 0,
        GET_CONFIGURATION = 1,
        GET_OPEN_CHECKS_ByRVC = 5,
        GET_OPEN_CHECKS = 7,
        GET_CHECK_DETAIL = 3,
        GET_CHECK_PRINTED = 2,
        CREATE_CHECK_EX = 12,
        CREATE_CHECK = 13,
        ADD_TO_CHECK_EX = 10,
        ADD_TO_CHECK = 11,
        VOID_CHECK = 9
    }
}
