/*
 * Checks the behaviour of the model's data-transfer classes: allergen numbers decoded from a bit
 * mask, bearer token expiry, and that each data contract and enum survives a Newtonsoft JSON round
 * trip unchanged and starts with the expected defaults.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SMART.WiSDoM.BI.Model._Util;
using SMART.WiSDoM.BI.Model.Core;
using SMART.WiSDoM.BI.Model.SalesOnline;
using SMART.WiSDoM.BI.Model.SalesOnline.Admin;
using SMART.WiSDoM.BI.Model.SimphonyObjects;
using wbi_salesonline_frontend.Shared;
using Xunit;

namespace SMART.WiSDoM.BI.Model.Tests
{
    public class DtoTests
    {
        [Fact]
        public void Menu_item_allergens_are_the_positions_of_the_set_bits()
        {
            // Set bits 0, 5, 7 and 27 come back as 1, 6, 8 and 28: positions are counted from one,
            // lowest bit first.
            Assert.Equal(new[] { 1, 6, 8, 28 }, new SalesOnline.MenuItem { dmi_AllergenBitMask = 0b1000_0000_0000_0000_0000_1010_0001 }.dmi_Allergens);
            // The test expects an item whose mask is left at its default to list no allergens.
            Assert.Empty(new SalesOnline.MenuItem().dmi_Allergens);
        }

        [Fact]
        public void Bearer_token_expires_after_its_expiry()
        {
            BearerToken token = new BearerToken();
            Assert.False(token.IsExpired);

            // Expiry is set from local time, one minute back, which the token must report as past.
            token.Expiry = DateTime.Now.AddMinutes(-1);
            Assert.True(token.IsExpired);
        }

        [Fact]
        public void Data_contracts_serialize_and_read_back_with_their_defaults()
        {
            object[] contracts =
            {
                new Cart { fcth_CartGuid = Guid.NewGuid(), cartLines = { new CartLine { dmi_Name = "Pizza" } }, cartLinesExtras = { new CartLineExtra { fctlx_Qty = 2 } } },
                new BuildYourOwn { header_Items = { new BuildYourOwn_Header() }, position_Items = { new BuildYourOwn_Position() } },
                new D_Menu(), new Checkout(), new F_Client { fcli_Name = "Ada", fcli_Surname = "Lovelace" }, new Delivery { Latitude = 45.1m },
                new LocationBusinessEntity(), new SalesOnline.PageInit { SessionVariables = { new SessionVariables() }, Settings = { new Setting() },
                    Menu = { new HeaderMenu() }, Placeholder = { new Placeholder() }, Languages = { new Languages { Language = "it" } } },
                new Product { Menu = { new SalesOnline.MenuItem { dmi_AllergenBitMask = 5 } }, Allergens = { new C_Allergen() } },
                new PreviousOrders { cartHeaders = { new F_Cart_Header() }, cartLines = { new F_Cart_Line() } }, new TS_Result { CheckNum = "12" },
                new MenuList { MenuItems = { new Menu { wm_Name = "Home" } } }, new PageInit_Core { Breadcrumbs = { new Breadcrumbs() }, Icons = { new Icon() } },
                new Clock { ClockItemList = new List<ClockItem> { new ClockItem { LastValidImport = new DateTime(2024, 1, 2) } } },
                new W_Application(), new UserException { Installation = Guid.NewGuid() }, new _ApiSecurity(), new W_Company(), new _Dynamic { IsList = true },
                new DiagnosticFiles { Files = { new DiagnosticFile { FileName = "a.log", FileContents = new byte[] { 1, 2 } } } },
                new ExecutionResult { Parameters = new[] { "p" } },
                new StoreDetail { StoreName = "Centro" }, new TimePlanList { StoreDates = new List<StoreDate> { new StoreDate() }, StoreTimes = new List<StoreTime>() },
                OrderModes.Kiosk, PaymentTypes.Online, ORDER_STATUS.PREPARED, PAYMENT_TYPE.CASH, DIAG_ResultType.NOT_AUTHORIZED
            };

            foreach (object contract in contracts)
            {
                string json = JsonConvert.SerializeObject(contract);
                // Serializing, reading back into the same runtime type and serializing again must
                // give identical JSON, so any property lost or altered on the way back fails the
                // test.
                Assert.Equal(json, JsonConvert.SerializeObject(JsonConvert.DeserializeObject(json, contract.GetType())));
            }

            // Cart is read through its _General base, whose result fields default to success when
            // the JSON gives none.
            _General general = JsonConvert.DeserializeObject<Cart>("{}");
            Assert.Equal(0, general.ResultCode);
            Assert.Equal("API CALL SUCCESS", general.ResultDescription);
            // Even from empty JSON the cart's client exists and carries the it-IT culture.
            Assert.Equal("it-IT", JsonConvert.DeserializeObject<Cart>("{}").client.fcli_CultureInfo);
            // The full name is joined from first name and surname with one space, and still is
            // after the round trip.
            Assert.Equal("Ada Lovelace", JsonConvert.DeserializeObject<F_Client>(JsonConvert.SerializeObject(contracts[4])).fcli_FullName);
        }
    }
}
