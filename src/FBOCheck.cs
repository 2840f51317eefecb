/*
 * Models an online order as exchanged in JSON through Json.NET: FBOCheck holds header, client,
 * payment, timing, delivery, service and item data, FBOItem holds items with nested ingredients,
 * and FBOComboMeal groups items into a meal. Amounts are stored as integer cents and exposed as
 * euros through read-only JsonIgnore properties that divide by CentsToEuro. Computed properties
 * build output for two targets: the _TS members give prefixed text lines and an item array that
 * includes the delivery cost, while the _Deliverect members give their own line order,
 * payment-method fallback and item array. ONLINEINSTRUCTIONPLU and NEW_LINE_PLACEHOLDER are never
 * read from JSON, so code must set them before the Deliverect lines are read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SMART.WiSDoM.BI.Model.SimphonyObjects;

namespace SMART.WiSDoM.BI.Model
{
    public class FBOCheck: BaseClass
    {
        /// <summary>
        /// Creates an empty ItemList so AddItem, ItemArray and the item copies work on a freshly
        /// built check.
        /// </summary>
        public FBOCheck()
        {
            ItemList = new List<FBOItem>();
        }

        /// <summary>
        /// Not part of the JSON; when set to a non-empty value, OrderLines_Deliverect leaves out
        /// the barcode and payment lines.
        /// </summary>
        [JsonIgnore]
        public string ONLINEINSTRUCTIONPLU { get; set; }
        [JsonProperty("pk")]
        public long pk { get; set; }
        [JsonProperty("orderNumberFormat")]
        public string OrderNumberFormat { get; set; }
        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }
        [JsonProperty("orderDisplayNumber")]
        public string OrderDisplayNumber { get; set; }
        [JsonProperty("orderLocation")]
        public string OrderLocation { get; set; }
        [JsonProperty("orderBy")]
        public string OrderBy { get; set; }
        [JsonProperty("orderTableNumber")]
        public string OrderTableNumber { get; set; }
        [JsonProperty("orderChairNumber")]
        public string OrderChairNumber { get; set; }
        /// <summary>
        /// Only carried through JSON; the euro conversions in this class divide by CentsToEuro and
        /// do not read this digit count.
        /// </summary>
        [JsonProperty("orderDecimalDigits")]
        public int OrderDecimalDigits { get; set; }

        [JsonProperty("orderComment")]
        public string OrderComment { get; set; }
        [JsonProperty("orderType")]
        public int OrderType { get; set; }
        /// <summary>
        /// Returns the numeric order type as text only when OrderType equals ORDER_TYPE.PICKUP, and
        /// null for every other value.
        /// </summary>
        [JsonIgnore]
        public string OrderTypeString
        {
            get
            {
                switch (OrderType)
                {
                    case (int)ORDER_TYPE.PICKUP: return OrderType.ToString();
                    default: break;
                }

                return null;
            }
        }
        [JsonProperty("orderCourier")]
        public string OrderCourier { get; set; }
        [JsonProperty("orderNote")]
        public string OrderNote { get; set; }

        /// <summary>
        /// Builds lines in a fixed order: CL barcode, E email, T phone, A location, N comment, OP
        /// payment, then the bare note; null or empty fields are skipped, but the payment line is
        /// always added, so the array is never empty.
        /// </summary>
        [JsonIgnore]
        public string[] OrderLines_TS
        {
            get
            {
                List<string> lines = new List<string>();

                if (!string.IsNullOrEmpty(ClientBarcode)) lines.Add(string.Format("CL:{0}", ClientBarcode));
                if (!string.IsNullOrEmpty(ClientEmail)) lines.Add(string.Format("E: {0}", ClientEmail));
                if (!string.IsNullOrEmpty(ClientPhoneNumber)) lines.Add(string.Format("T: {0}", ClientPhoneNumber));
                if (!string.IsNullOrEmpty(ClientLocation)) lines.Add(string.Format("A: {0}", ClientLocation));

                // The comment is first cut to 100 characters, then each CRLF becomes a space and
                // runs of two or more spaces shrink to one, so the result can end up shorter than
                // 100; a lone LF or tab is left as it is.
                if (!string.IsNullOrEmpty(OrderComment))
                {
                    string comment = OrderComment.Substring(0, OrderComment.Length > 100 ? 100 : OrderComment.Length);
                    comment = comment.Replace("\r\n", " ");
                    Regex regex = new Regex("[ ]{2,}");
                    comment = regex.Replace(comment, " ");
                    lines.Add(string.Format("N: {0}", comment));
                }

                // Card euros, card type and loyalty euros, formatted with the current culture:
                // card 1250 cents, type "VISA" and loyalty 0 give "OP:12.5*VISA|0" when the
                // decimal separator is a dot; a null card type gives "12.5*|0".
                string paymentLine = string.Format("{0}*{1}|{2}", PaymentPaidByCreditCardEuro, PaymentCardType, PaymentPaidByLoyaltyEuro);
                lines.Add(string.Format("OP:{0}", paymentLine));

                // The note gets the same cleanup as the comment, but it is neither truncated nor
                // prefixed.
                if (!string.IsNullOrEmpty(OrderNote))
                {
                    string ordernote = OrderNote;
                    ordernote = ordernote.Replace("\r\n", " ");
                    Regex regex = new Regex("[ ]{2,}");
                    ordernote = regex.Replace(ordernote, " ");
                    lines.Add(ordernote);
                }

                return lines.ToArray();
            }
        }

        /// <summary>
        /// Joins with Environment.NewLine rather than NEW_LINE_PLACEHOLDER, so changing the
        /// placeholder does not affect this text.
        /// </summary>
        [JsonIgnore]
        public string OrderLinesJoined_TS
        {
            get
            {
                return string.Join(System.Environment.NewLine, OrderLines_TS);
            }
        }

        /// <summary>
        /// Puts the note first and the comment second, both cleaned as in OrderLines_TS, but with
        /// no 100-character cut and no prefix.
        /// </summary>
        [JsonIgnore]
        public string[] OrderLines_Deliverect
        {
            get
            {
                List<string> lines = new List<string>();


                if (!string.IsNullOrEmpty(OrderNote))
                {
                    string ordernote = OrderNote;
                    ordernote = ordernote.Replace("\r\n", " ");
                    Regex regex = new Regex("[ ]{2,}");
                    ordernote = regex.Replace(ordernote, " ");
                    lines.Add(ordernote);
                }
                if (!string.IsNullOrEmpty(OrderComment))
                {
                    string comment = OrderComment;
                    comment = comment.Replace("\r\n", " ");
                    Regex regex = new Regex("[ ]{2,}");
                    comment = regex.Replace(comment, " ");
                    lines.Add(comment);
                }

                // Barcode and OP payment lines appear only while ONLINEINSTRUCTIONPLU is null or
                // empty; once it is set, only the note and comment remain, and the array can be
                // empty.
                if (string.IsNullOrEmpty(ONLINEINSTRUCTIONPLU))
                {
                    if (!string.IsNullOrEmpty(ClientBarcode)) lines.Add(string.Format("CL:{0}", ClientBarcode));
                    string paymentLine = string.Format("{0}*{1}|{2}", PaymentPaidByCreditCardEuro, PaymentCardType, PaymentPaidByLoyaltyEuro); lines.Add(string.Format("OP:{0}", paymentLine));
                }




                return lines.ToArray();
            }
        }

        /// <summary>
        /// Static and writable, so one assignment changes the separator for every check in the
        /// process; it defaults to Environment.NewLine, and only OrderLinesJoined_Deliverect reads
        /// it. Json.NET skips static members, so it never appears in the JSON.
        /// </summary>
        public static string NEW_LINE_PLACEHOLDER = System.Environment.NewLine;

        /// <summary>
        /// An empty line array joins to an empty string.
        /// </summary>
        [JsonIgnore]
        public string OrderLinesJoined_Deliverect
        {
            get
            {
                return string.Join(NEW_LINE_PLACEHOLDER, OrderLines_Deliverect);
            }
        }


        [JsonProperty("paymentType")]
        public string PaymentType { get; set; }
        [JsonProperty("paymentReference")]
        public string PaymentReference { get; set; }
        [JsonProperty("paymentPaidAlready")]
        public bool PaymentPaidAlready { get; set; }

        /// <summary>
        /// Cash paid in cents; PaymentPaidByCashEuro turns 999 into 9.99.
        /// </summary>
        [JsonProperty("paymentPaidByCashCents")]
        public int PaymentPaidByCashCents { get; set; }
        [JsonIgnore]
        public decimal PaymentPaidByCashEuro
        {
            get
            {
                return (decimal)PaymentPaidByCashCents / CentsToEuro;
            }
        }

        [JsonProperty("paymentPaidByCreditCardCents")]
        public int PaymentPaidByCreditCardCents { get; set; }
        [JsonIgnore]
        public decimal PaymentPaidByCreditCardEuro
        {
            get
            {
                return (decimal)PaymentPaidByCreditCardCents / CentsToEuro;
            }
        }

        [JsonProperty("paymentPaidByLoyaltyCents")]
        public int PaymentPaidByLoyaltyCents { get; set; }
        [JsonIgnore]
        public decimal PaymentPaidByLoyaltyEuro
        {
            get
            {
                return (decimal)PaymentPaidByLoyaltyCents / CentsToEuro;
            }
        }

        [JsonProperty("paymentCardType")]
        public string PaymentCardType { get; set; }

        /// <summary>
        /// Adds only positive amounts, so a negative entry is dropped rather than netted: cash 500,
        /// card -200 and loyalty 300 give 800; all zero gives 0.
        /// </summary>
        [JsonIgnore]
        public int PaymentPaidAmountTotalCents {
            get
            {
                int total = 0;
                if (PaymentPaidByCashCents > 0) total += PaymentPaidByCashCents;
                if (PaymentPaidByCreditCardCents > 0) total += PaymentPaidByCreditCardCents;
                if (PaymentPaidByLoyaltyCents > 0) total += PaymentPaidByLoyaltyCents;
                return total;
            }
        }
        /// <summary>
        /// Built on the filtered total above, so negative amounts are left out here too.
        /// </summary>
        [JsonIgnore]
        public decimal PaymentPaidAmountTotalEuro
        {
            get
            {
                return (decimal)PaymentPaidAmountTotalCents / CentsToEuro;
            }
        }

        [JsonProperty("paymentMethod")]
        public int? PaymentMethod { get; set; }
        /// <summary>
        /// Reads PaymentMethod.Value, which throws InvalidOperationException when no paymentMethod
        /// came in; PaymentMethod_Deliverect falls back instead.
        /// </summary>
        [JsonIgnore]
        public int PaymentMethodInt
        {
            get
            {
                return PaymentMethod.Value;
            }
        }
        /// <summary>
        /// Uses an explicit PaymentMethod when present; otherwise the first positive amount
        /// decides, checked in the order cash, card, loyalty. Example: no method, cash 0 and card
        /// 900 give CREDIT_CARD_ONLINE. Loyalty only and all zero both end at OTHER_UNKNOWN.
        /// </summary>
        [JsonIgnore]
        public int PaymentMethod_Deliverect
        {
            get
            {
                if (PaymentMethod.HasValue) return PaymentMethod.Value;

                else if (PaymentPaidByCashCents > 0) return (int)PAYMENT_TYPE.CASH;
                else if (PaymentPaidByCreditCardCents > 0) return (int)PAYMENT_TYPE.CREDIT_CARD_ONLINE;
                else if (PaymentPaidByLoyaltyCents > 0) return (int)PAYMENT_TYPE.OTHER_UNKNOWN;
                else return (int)PAYMENT_TYPE.OTHER_UNKNOWN;
            }
        }

        // Timeplan
        [JsonProperty("orderDateTime")]
        public DateTime? OrderDateTime { get; set; }
        [JsonProperty("planDateTime")]
        public DateTime? PlanDateTime { get; set; }
        [JsonProperty("fireDateTime")]
        public DateTime? FireDateTime { get; set; }
        [JsonProperty("pickupDateTime")]
        public DateTime? PickupDateTime { get; set; }
        [JsonProperty("estimatedPickupDateTime")]
        public DateTime? EstimatedPickupDateTime { get; set; }
        [JsonProperty("deliveryDateTime")]
        public DateTime? DeliveryDateTime { get; set; }

        /// <summary>
        /// Re-evaluated on each read against the local clock; a null DeliveryDateTime compares
        /// false. DateTime comparison uses ticks and ignores DateTimeKind, so a UTC value is
        /// compared as if it were local.
        /// </summary>
        [JsonIgnore]
        public bool DeliveryIsAsap
        {
            get
            {
                return DeliveryDateTime < DateTime.Now;
            }
        }
        /// <summary>
        /// Parsed as a long by ItemArrayForTS whenever DeliveryCostCents is positive.
        /// </summary>
        [JsonProperty("deliveryItemCode")]
        public string DeliveryItemCode { get; set; }

        [JsonProperty("deliveryItemText")]
        public string DeliveryItemText { get; set; }

        [JsonProperty("deliveryCostCents")]
        public int DeliveryCostCents { get; set; }
        [JsonIgnore]
        public decimal DeliveryCostEuro
        {
            get
            {
                return (decimal)DeliveryCostCents / CentsToEuro;
            }
        }

        [JsonProperty("deliveryCostTaxCents")]
        public int DeliveryCostTaxCents { get; set; }
        [JsonIgnore]
        public decimal DeliveryCostTaxEuro
        {
            get
            {
                return (decimal)DeliveryCostTaxCents / CentsToEuro;
            }
        }


        // Discounts (global)
        [JsonProperty("serviceChargePK")]
        public string ServiceChargePK { get; set; }
        [JsonProperty("serviceChargeAmountCents")]
        public int ServiceChargeAmountCents{ get; set; }
        [JsonIgnore]
        public decimal ServiceChargeAmountEuro
        {
            get { return (decimal)ServiceChargeAmountCents / CentsToEuro; }
        }

        [JsonProperty("serviceChargeTaxCents")]
        public int ServiceChargeTaxCents { get; set; }
        [JsonIgnore]
        public decimal ServiceChargeTaxEuro
        {
            get { return (decimal)ServiceChargeTaxCents / CentsToEuro; }
        }


        [JsonProperty("discountTotalCents")]
        public int DiscountTotalCents { get; set; }
        [JsonIgnore]
        public decimal DiscountTotalEuro
        {
            get { return (decimal)DiscountTotalCents / CentsToEuro; }
        }

        // External system details
        [JsonProperty("clientEmail")]
        public string ClientEmail { get; set; }
        [JsonProperty("clientCompany")]
        public string ClientCompany { get; set; }
        [JsonProperty("clientFullName")]
        public string ClientFullName { get; set; }
        [JsonProperty("clientPhoneNumber")]
        public string ClientPhoneNumber { get; set; }
        [JsonProperty("clientLocation")]
        public string ClientLocation { get; set; }

        [JsonProperty("clientBarcode")]
        public string ClientBarcode { get; set; }

        [JsonProperty("clientLocationCity")]
        public string ClientLocationCity { get; set; }
        [JsonProperty("clientLocationPostalCode")]
        public string ClientLocationPostalCode { get; set; }
        [JsonProperty("clientLocationStreet")]
        public string ClientLocationStreet { get; set; }
        [JsonProperty("clientLocationStreetNumber")]
        public string ClientLocationStreetNumber { get; set; }
        [JsonProperty("clientLocationExtraInfo")]
        public string ClientLocationExtraInfo { get; set; }


        [JsonProperty("channelName")]
        public string ChannelName { get; set; }
        [JsonProperty("channelLinkID")]
        public string ChannelLinkID { get; set; }

        // Guest service / Tip
        [JsonProperty("guestServiceType")]
        public GuestServiceTypeEnum GuestServiceType { get; set; }
        [JsonProperty("guestServiceObjectCode")]
        public string GuestServiceObjectCode { get; set; }
        [JsonProperty("guestServiceName")]
        public string GuestServiceName { get; set; }
        /// <summary>
        /// Guest service value in cents; GuestServiceValueEuro divides it by CentsToEuro.
        /// </summary>
        [JsonProperty("guestServiceValueCents")]
        public int GuestServiceValueCents { get; set; }
        [JsonIgnore]
        public decimal GuestServiceValueEuro
        {
            get { return (decimal)GuestServiceValueCents / CentsToEuro; }
        }

        [JsonProperty("guestServiceChargeType")]
        public GuestServiceChargeTypeEnum GuestServiceChargeType { get; set; }
        [JsonProperty("guestServiceCount")]
        public int GuestServiceCount { get; set; }

        /// <summary>
        /// Values are spaced by ten; these properties have no StringEnumConverter attribute, so
        /// Json.NET writes them as numbers such as 10 or 20.
        /// </summary>
        public enum GuestServiceChargeTypeEnum
        {
            UNKOWN = 0,
            GUEST = 10,
            PERCENTAGE = 20
        }
        public enum GuestServiceTypeEnum
        {
            None = 0,
            Product = 10,
            Service = 20
        }

        /// <summary>
        /// Appends to the list created by the constructor, or to whatever list deserialization left
        /// in ItemList.
        /// </summary>
        public void AddItem(FBOItem i)
        {
            ItemList.Add(i);
        }

        [JsonProperty("itemList")]
        public List<FBOItem> ItemList { get; set; }

        /// <summary>
        /// Returns a new array each time, so changes to the array do not touch ItemList.
        /// </summary>
        [JsonIgnore]
        public FBOItem[] ItemArray
        {
            get
            {
                return ItemList.ToArray();
            }
        }

        /// <summary>
        /// Copies the items and, when DeliveryCostCents is positive, adds one delivery line item:
        /// cost 250, code "9001" and text "Delivery" give PK 9001, code "9001", quantity 1, value
        /// 250. long.Parse throws when DeliveryItemCode is null or not numeric, so the code must be
        /// set whenever a cost is. DeliveryCostTaxCents is not carried onto this item.
        /// </summary>
        [JsonIgnore]
        public FBOItem[] ItemArrayForTS
        {
            get
            {
                List<FBOItem> items = new List<FBOItem>();
                items.AddRange(ItemList);
                if (DeliveryCostCents > 0)
                {
                    items.Add(new FBOItem
                    {
                        ItemPK = long.Parse(DeliveryItemCode),
                        ItemName = DeliveryItemText,
                        ItemCode = DeliveryItemCode,
                        ItemQuantity = 1,
                        ItemValueCents = DeliveryCostCents
                    });
                }


                return items.ToArray();
            }
        }
        /// <summary>
        /// A plain copy of ItemList without the delivery item that ItemArrayForTS adds.
        /// </summary>
        [JsonIgnore]
        public FBOItem[] ItemArrayForDeliverect
        {
            get
            {
                List<FBOItem> items = new List<FBOItem>();
                items.AddRange(ItemList);


                return items.ToArray();
            }
        }

        [JsonProperty("comboMeals")]
        public List<FBOComboMeal> ComboMeals { get; set; }
        /// <summary>
        /// Gives an empty array instead of null when no comboMeals were supplied.
        /// </summary>
        [JsonIgnore]
        public FBOComboMeal[] ComboMealsArray
        {
            get
            {
                return ComboMeals == null ? new FBOComboMeal[0] : ComboMeals.ToArray();

            }
        }

        [JsonProperty("kitchenCode")]
        public string KitchenCode { get; set; }
    }

    /// <summary>
    /// One order item; IngredientList holds FBOItems of the same type, so an ingredient can have
    /// ingredients of its own.
    /// </summary>
    public class FBOItem : BaseClass
    {
        /// <summary>
        /// Starts IngredientList empty so AddIngredient works on a new item.
        /// </summary>
        public FBOItem()
        {
            IngredientList = new List<FBOItem>();
        }

        [JsonProperty("itemPK")]
        public long ItemPK { get; set; }
        [JsonProperty("itemBeRef")]
        public string ItemBeRef { get; set; }
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }
        [JsonProperty("itemName")]
        public string ItemName { get; set; }
        [JsonProperty("itemRemarks")]
        public string ItemRemarks { get; set; }
        [JsonProperty("itemQuantity")]
        public long ItemQuantity { get; set; }
        [JsonProperty("itemValueCents")]
        public int ItemValueCents { get; set; }
        [JsonIgnore]
        public decimal ItemValueEuro
        {
            get
            {
                return (decimal)ItemValueCents / CentsToEuro;
            }
        }

        [JsonProperty("itemType")]
        public int ItemType { get; set; }



        [JsonProperty("discountNumber")]
        public int DiscountNumber { get; set; }
        [JsonProperty("discountAmountCents")]
        public int DiscountAmountCents { get; set; }
        [JsonIgnore]
        public decimal DiscountAmountEuro
        {
            get
            {
                return (decimal)DiscountAmountCents / CentsToEuro;
            }
        }
        [JsonProperty("discountReference")]
        public string DiscountReference { get; set; }

        /// <summary>
        /// Nullable, so a level missing from the JSON stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("level_M")]
        public int? Level_M { get; set; }
        [JsonProperty("level_P")]
        public int? Level_P { get; set; }
        [JsonProperty("level_S")]
        public int? Level_S { get; set; }

        /// <summary>
        /// Backing field shared by every item; CONDIMENT_TEXT_WITHOUT returns "-" while it is null
        /// or empty, so assigning "" brings the dash back.
        /// </summary>
        private static string _CONDIMENT_TEXT_WITHOUT;
        public static string CONDIMENT_TEXT_WITHOUT { get { return string.IsNullOrEmpty(_CONDIMENT_TEXT_WITHOUT) ? "-" : _CONDIMENT_TEXT_WITHOUT; } set { _CONDIMENT_TEXT_WITHOUT = value; } }

        [JsonProperty("ingredientList")]
        public List<FBOItem> IngredientList { get; set; }

        public void AddIngredient(FBOItem ing)
        {
            IngredientList.Add(ing);
        }
        

    }

    /// <summary>
    /// Groups a main item, a menu item and side items under a meal code, with JSON names that
    /// differ from the field names. It does not derive from BaseClass and has no constructor, so
    /// CBSideItems stays null unless JSON or code sets it.
    /// </summary>
    public class FBOComboMeal
    {
        [JsonProperty("MealCode")]
        public long ComboMealObjectNumber;
        [JsonProperty("MainItem")]
        public FBOItem CBMainItem;
        [JsonProperty("MenuItem")]
        public FBOItem CBMenuItem;
        [JsonProperty("SideItems")]
        public List<FBOItem> CBSideItems;
    }
}
