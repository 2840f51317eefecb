/*
 * Checks that FBOCheck reads the shared order JSON into typed properties and writes it back under
 * the same wire names. It also checks the values FBOCheck derives: text lines for transaction
 * services, the lines and payment method code of the _Deliverect properties, euro amounts from
 * cent fields, and the item and combo meal arrays. SimphonyTests also reads OrderJson, so changing
 * its values changes what those tests expect.
 */
using System;
using System.Collections.Generic;
using SMART.WiSDoM.BI.Model;
using Xunit;

namespace SMART.WiSDoM.BI.Model.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Money is in whole cents. Top-level keys are camelCase, but combo meal keys are
        /// PascalCase (MealCode, MainItem, MenuItem, SideItems), so both styles must map. The main
        /// item sets every level, remark and discount field that the XML test reads back.
        /// </summary>
        public const string OrderJson = @"{
  'pk': 7, 'orderNumber': 'A-1', 'orderComment': 'ring twice', 'orderNote': 'leave at door',
  'paymentPaidByCashCents': 300, 'paymentPaidByCreditCardCents': 1250, 'paymentPaidByLoyaltyCents': 200,
  'paymentCardType': 'VISA', 'clientBarcode': 'B42', 'clientEmail': 'a@b.c',
  'deliveryItemCode': '9001', 'deliveryItemText': 'Delivery', 'deliveryCostCents': 350,
  'itemList': [ { 'itemPK': 101, 'itemName': 'Pizza', 'itemValueCents': 850, 'level_M': 1,
                  'ingredientList': [ { 'itemPK': 501, 'itemName': 'Olives' } ] } ],
  'comboMeals': [ { 'MealCode': 77,
                    'MainItem': { 'itemPK': 201, 'itemValueCents': 650, 'level_M': 2, 'level_S': 3, 'level_P': 4,
                                  'itemRemarks': 'no salt', 'discountNumber': 12, 'discountAmountCents': 150,
                                  'discountReference': 'HAPPY', 'ingredientList': [ { 'itemPK': 601 } ] },
                    'MenuItem': { 'itemPK': 202 },
                    'SideItems': [ { 'itemPK': 203 }, { 'itemPK': 204 } ] } ]
}";

        [Fact]
        public void Order_json_is_read_and_written_with_wire_names()
        {
            // MealCode lands in ComboMealObjectNumber, and MainItem, MenuItem and SideItems land
            // in the CB-prefixed properties.
            FBOCheck check = BaseClass.FromJSON<FBOCheck>(OrderJson);

            Assert.Equal(7, check.pk);
            Assert.Equal(501, check.ItemList[0].IngredientList[0].ItemPK);
            FBOComboMeal meal = check.ComboMeals[0];
            Assert.Equal(77, meal.ComboMealObjectNumber);
            Assert.Equal(201, meal.CBMainItem.ItemPK);
            Assert.Equal(202, meal.CBMenuItem.ItemPK);
            Assert.Equal(2, meal.CBSideItems.Count);

            string json = check.ToJSON();
            Assert.Equal(json, BaseClass.ToJSON(check));
            Assert.Contains("\"pk\":7", json);
            Assert.Contains("\"itemList\":[", json);
            Assert.Contains("\"ingredientList\":[", json);
            Assert.Contains("\"MealCode\":77", json);
            // Computed properties such as the line arrays, the TS item array and the euro totals
            // are left out of the written text.
            Assert.DoesNotContain("OrderLines_TS", json);
            Assert.DoesNotContain("ItemArrayForTS", json);
            Assert.DoesNotContain("PaymentPaidAmountTotalEuro", json);
            // Reading the written text and writing it again gives the same string.
            Assert.Equal(json, BaseClass.FromJSON<FBOCheck>(json).ToJSON());
        }

        [Fact]
        public void Order_lines_for_transaction_services()
        {
            FBOCheck check = new FBOCheck
            {
                ClientBarcode = "B42",
                ClientEmail = "a@b.c",
                ClientPhoneNumber = "555",
                ClientLocation = "Main St",
                OrderComment = "first\r\nsecond   third" + new string('x', 100),
                PaymentPaidByCreditCardCents = 1250,
                PaymentCardType = "VISA",
                PaymentPaidByLoyaltyCents = 200,
                OrderNote = "note\r\none    two"
            };

            string[] lines = check.OrderLines_TS;

            Assert.Equal(new[] { "CL:B42", "E: a@b.c", "T: 555", "A: Main St" }, lines[0..4]);
            // Line breaks and space runs collapse to single spaces, and the line is cut at 100
            // characters: "N: first second third" is 21 characters, which leaves room for 79 of
            // the 100 x's.
            Assert.Equal("N: first second third" + new string('x', 79), lines[4]);
            // Card cents are shown as euros (1250 gives 12.5), then the card type, then loyalty as
            // euros after the bar (200 gives 2).
            Assert.Equal("OP:12.5*VISA|2", lines[5]);
            Assert.Equal("note one two", lines[6]);
            Assert.Equal(string.Join(Environment.NewLine, lines), check.OrderLinesJoined_TS);

            // With nothing set, the client and comment lines are skipped and only a zero payment
            // line remains.
            Assert.Equal(new[] { "OP:0*|0" }, new FBOCheck().OrderLines_TS);
        }

        [Fact]
        public void Order_lines_for_deliverect_stop_before_client_and_payment_when_instruction_plu_is_set()
        {
            FBOCheck check = new FBOCheck
            {
                OrderNote = "note\r\none",
                OrderComment = "comment  here",
                ClientBarcode = "B42",
                PaymentPaidByCreditCardCents = 500,
                PaymentCardType = "MC"
            };

            // Here the note comes first and the comment has no N: prefix; 500 card cents read as 5
            // and unset loyalty as 0.
            Assert.Equal(new[] { "note one", "comment here", "CL:B42", "OP:5*MC|0" }, check.OrderLines_Deliverect);
            Assert.Equal(string.Join(FBOCheck.NEW_LINE_PLACEHOLDER, check.OrderLines_Deliverect), check.OrderLinesJoined_Deliverect);

            // Setting ONLINEINSTRUCTIONPLU drops the client and payment lines.
            check.ONLINEINSTRUCTIONPLU = "9999";
            Assert.Equal(new[] { "note one", "comment here" }, check.OrderLines_Deliverect);
        }

        /// <summary>
        /// A given PaymentMethod wins. Otherwise any cash gives 1, even when card is also paid;
        /// card without cash gives 0; and loyalty alone or no payment gives 9.
        /// </summary>
        [Theory]
        [InlineData(3, 100, 100, 100, 3)]
        [InlineData(null, 100, 100, 100, 1)]
        [InlineData(null, 0, 100, 100, 0)]
        [InlineData(null, 0, 0, 100, 9)]
        [InlineData(null, 0, 0, 0, 9)]
        public void Deliverect_payment_method(int? given, int cash, int card, int loyalty, int expected)
        {
            FBOCheck check = new FBOCheck
            {
                PaymentMethod = given,
                PaymentPaidByCashCents = cash,
                PaymentPaidByCreditCardCents = card,
                PaymentPaidByLoyaltyCents = loyalty
            };

            Assert.Equal(expected, check.PaymentMethod_Deliverect);
        }

        [Fact]
        public void Order_money_totals_delivery_item_and_combo_meals()
        {
            FBOCheck check = BaseClass.FromJSON<FBOCheck>(OrderJson);

            // From the fixture: 300 cash cents is 3 euros, and 300 + 1250 + 200 = 1750 cents is
            // 17.5 euros in total.
            Assert.Equal(3m, check.PaymentPaidByCashEuro);
            Assert.Equal(1750, check.PaymentPaidAmountTotalCents);
            Assert.Equal(17.5m, check.PaymentPaidAmountTotalEuro);
            Assert.Equal(3.5m, check.DeliveryCostEuro);
            Assert.Equal(8.5m, check.ItemList[0].ItemValueEuro);

            // Loyalty is added with its sign, so 300 + 1250 - 200 = 1550.
            check.PaymentPaidByLoyaltyCents = -200;
            Assert.Equal(1550, check.PaymentPaidAmountTotalCents);

            // The delivery cost is appended as an extra item. Its PK is parsed from
            // deliveryItemCode 9001, its name comes from deliveryItemText, and its value is the
            // 350 cents of delivery cost.
            FBOItem[] items = check.ItemArrayForTS;
            Assert.Equal(2, items.Length);
            Assert.Equal(9001, items[1].ItemPK);
            Assert.Equal("Delivery", items[1].ItemName);
            Assert.Equal(350, items[1].ItemValueCents);
            Assert.Single(check.ComboMealsArray);

            // Zero delivery cost adds no delivery item, and a null ComboMeals gives an empty array
            // rather than null.
            check.DeliveryCostCents = 0;
            check.ComboMeals = null;
            Assert.Single(check.ItemArrayForTS);
            Assert.Empty(check.ComboMealsArray);

            // With no DeliveryDateTime set this is false; five minutes past makes it true, and
            // thirty minutes ahead makes it false.
            Assert.False(check.DeliveryIsAsap);
            check.DeliveryDateTime = DateTime.Now.AddMinutes(-5);
            Assert.True(check.DeliveryIsAsap);
            check.DeliveryDateTime = DateTime.Now.AddMinutes(30);
            Assert.False(check.DeliveryIsAsap);
        }
    }
}
