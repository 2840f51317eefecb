/*
 * Checks how order objects become Simphony POS XML, and checks the static helpers of
 * SimphonyTransactionServices_utility and SimphonyTransactionServices_base. ComboMeal.Parse turns
 * an FBOComboMeal into a ComboMeal, and its GetComboMealXML writes either the plain or the Ex
 * element set. The utility tests cover XPath section copies, namespace stripping, dump files that
 * expire by a cutoff time, and splitting lines at word bounds. The base tests cover typed
 * conversions and MD5 hex digests. The dump test points the static DumpDirectory at a temporary
 * folder and sets it to null afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using SMART.WiSDoM.BI.Model.SimphonyObjects;
using Xunit;

namespace SMART.WiSDoM.BI.Model.Tests
{
    public class SimphonyTests
    {
        /// <summary>
        /// Each call builds on a fresh XmlDocument; isNew picks the Ex element names.
        /// </summary>
        private static XmlNode ComboMealXml(FBOComboMeal meal, bool isNew)
        {
            return ComboMeal.Parse(meal).GetComboMealXML(new XmlDocument(), isNew);
        }

        [Fact]
        public void Combo_meal_as_simphony_xml()
        {
            // Reuses the shared order fixture, whose combo meal sets every main-item field.
            FBOComboMeal meal = BaseClass.FromJSON<FBOCheck>(OrderTests.OrderJson).ComboMeals[0];

            XmlNode node = ComboMealXml(meal, false);

            Assert.Equal("SimphonyPosApi_ComboMeal", node.Name);
            Assert.Equal("77", node.SelectSingleNode("ComboMealObjectNum").InnerText);
            XmlNode main = node.SelectSingleNode("ComboMealMainItem/MenuItem");
            Assert.Equal("201", main.SelectSingleNode("MiObjectNum").InnerText);
            // level_M, level_S and level_P become the menu, sub and price levels.
            Assert.Equal("2", main.SelectSingleNode("MiMenuLevel").InnerText);
            Assert.Equal("3", main.SelectSingleNode("MiSubLevel").InnerText);
            Assert.Equal("4", main.SelectSingleNode("MiPriceLevel").InnerText);
            // Cent values become decimals with two places: 650 gives 6.50, and the 150 discount
            // gives 1.50.
            Assert.Equal("6.50", main.SelectSingleNode("MiOverridePrice").InnerText);
            Assert.Equal("no salt", main.SelectSingleNode("MiReference").InnerText);
            Assert.Equal("12", main.SelectSingleNode("ItemDiscount/DiscObjectNum").InnerText);
            Assert.Equal("1.50", main.SelectSingleNode("ItemDiscount/DiscAmountOrPercent").InnerText);
            Assert.Equal("HAPPY", main.SelectSingleNode("ItemDiscount/DiscReference").InnerText);
            // The main item's ingredient list is written as condiments beside its MenuItem, inside
            // ComboMealMainItem.
            Assert.Equal("601", node.SelectSingleNode("ComboMealMainItem/Condiments/SimphonyPosApi_MenuItemDefinition/MiObjectNum").InnerText);

            XmlNode menu = node.SelectSingleNode("ComboMealMenuItem");
            // An item with only a PK gets an empty Condiments element and a MenuItem holding just
            // MiObjectNum; fields that are not set are left out.
            Assert.Equal("<Condiments /><MenuItem><MiObjectNum>202</MiObjectNum></MenuItem>", menu.InnerXml);
            Assert.Equal(2, node.SelectNodes("SideItems/SimphonyPosApi_MenuItem/MenuItem/MiObjectNum").Count);

            // The Ex form renames the elements and writes no Condiments under the combo main item
            // or the side items.
            XmlNode ex = ComboMealXml(meal, true);
            Assert.Equal("SimphonyPosApi_ComboMealEx", ex.Name);
            Assert.Null(ex.SelectSingleNode("ComboMealMainItem/Condiments"));
            Assert.Equal("201", ex.SelectSingleNode("ComboMealMainItem/MenuItem/MiObjectNum").InnerText);
            Assert.Equal(2, ex.SelectNodes("SideItems/SimphonyPosApi_MenuItemEx").Count);
            Assert.Null(ex.SelectSingleNode("SideItems/SimphonyPosApi_MenuItemEx/Condiments"));

            // Called directly with these arguments, an Ex menu item does carry its condiments, as
            // MenuItemDefinitionEx elements.
            XmlNode exItem = MenuItem.Parse(meal.CBMainItem).GetMenuItemXML(new XmlDocument(), true, false, "Item");
            Assert.NotNull(exItem.SelectSingleNode("Condiments/SimphonyPosApi_MenuItemDefinitionEx/MiObjectNum"));

            // A meal with only a number still gets empty main, menu and side item elements.
            XmlNode empty = ComboMealXml(new FBOComboMeal { ComboMealObjectNumber = 5 }, true);
            Assert.Equal("<ComboMealMainItem /><ComboMealMenuItem /><ComboMealObjectNum>5</ComboMealObjectNum><SideItems />", empty.InnerXml);

            // The array overload keeps the input order.
            ComboMeal[] meals = ComboMeal.Parse(new[] { meal, new FBOComboMeal { ComboMealObjectNumber = 5 } });
            Assert.Equal(new long[] { 77, 5 }, Array.ConvertAll(meals, m => m.ComboMealObjectNumber));
        }

        [Fact]
        public void Xml_helpers_cut_a_section_and_drop_namespaces()
        {
            XmlDocument doc = SimphonyTransactionServices_utility.LoadXMLDocument(
                "<root><head>h</head><body><check id='1'><total>9</total></check></body></root>");

            // The node found by the XPath becomes the root of a new document, and its attribute
            // and children are kept.
            XmlDocument section = SimphonyTransactionServices_utility.GetSectionDocument(doc, "/root/body/check");
            Assert.Equal("<check id=\"1\"><total>9</total></check>", section.OuterXml);

            // Prefixes and xmlns declarations are removed; nil survives without its prefix, and
            // the empty element is written with an end tag.
            string xml = SimphonyTransactionServices_utility.RemoveAllNamespaces(
                "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body>" +
                "<PostTransaction xmlns='http://micros-hosting.com/EGateway/'><vendorCode>V1</vendorCode>" +
                "<pGuestCheck xmlns='http://micros-hosting.com/EGateway/' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:nil='true' /></PostTransaction>" +
                "</soap:Body></soap:Envelope>");
            // Line breaks and spaces are stripped before comparing, which is why the attribute
            // runs into the element name here.
            Assert.Equal("<Envelope><Body><PostTransaction><vendorCode>V1</vendorCode><pGuestChecknil=\"true\"></pGuestCheck></PostTransaction></Body></Envelope>",
                xml.Replace("\r", "").Replace("\n", "").Replace(" ", ""));
        }

        [Fact]
        public void Dumps_are_written_read_back_and_expire()
        {
            // A unique folder keeps this run's dumps apart; the finally block clears the static
            // DumpDirectory and deletes the folder.
            string dir = Path.Combine(Path.GetTempPath(), "wbi-dumps-" + Guid.NewGuid().ToString("N"));
            SimphonyTransactionServices_utility.DumpDirectory = dir;
            try
            {
                XmlDocument doc = SimphonyTransactionServices_utility.LoadXMLDocument("<a><b>1</b></a>");
                SimphonyTransactionServices_utility.DumpToFile("text.txt", "hello");
                // The overloads take a string, a document or a node; the node overload writes only
                // that node's outer XML.
                SimphonyTransactionServices_utility.DumpToFile("doc.xml", doc);
                SimphonyTransactionServices_utility.DumpToFile("node.xml", doc.DocumentElement.FirstChild);

                Assert.Equal("hello", SimphonyTransactionServices_utility.LoadFromFile("text.txt"));
                // A cutoff one day back is older than the file, so its content is returned.
                Assert.Equal("<a><b>1</b></a>", SimphonyTransactionServices_utility.LoadFromFile("doc.xml", DateTime.Now.AddDays(-1)));
                Assert.Equal("<b>1</b>", File.ReadAllText(Path.Combine(dir, "node.xml")));

                // A cutoff in the future makes the file count as expired: it is deleted and
                // FileNotFoundException is thrown, just as for a missing file.
                Assert.Throws<FileNotFoundException>(() => SimphonyTransactionServices_utility.LoadFromFile("node.xml", DateTime.Now.AddDays(1)));
                Assert.False(File.Exists(Path.Combine(dir, "node.xml")));
                Assert.Throws<FileNotFoundException>(() => SimphonyTransactionServices_utility.LoadFromFile("missing.txt"));
            }
            finally
            {
                SimphonyTransactionServices_utility.DumpDirectory = null;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Sentence_splitter_cuts_lines_at_word_bounds()
        {
            // With width 8, "aaa bbb" fits in 7 characters, but adding " ccc" would reach 11, so
            // ccc starts a new line; the input newline also splits. With true, an empty string
            // follows the pieces of each input line.
            Assert.Equal(new[] { "aaa bbb", "ccc", "", "ddd", "" },
                SimphonyTransactionServices_utility.SentenceSplitter("aaa bbb ccc\nddd", 8, true));
            Assert.Equal(new[] { "aaa bbb", "ccc", "ddd" },
                SimphonyTransactionServices_utility.SentenceSplitter("aaa bbb ccc\nddd", 8, false));
        }

        [Fact]
        public void Conversions_and_md5_hashing()
        {
            Assert.Equal('A', SimphonyTransactionServices_base.ConvertToChar(65));
            // The byte array overload gives Base64, and the overloads that take a format apply a
            // .NET format string.
            Assert.Equal("42", SimphonyTransactionServices_base.ConvertToString((object)42));
            Assert.Equal("AQID", SimphonyTransactionServices_base.ConvertToString(new byte[] { 1, 2, 3 }));
            Assert.Equal("2024-05-06", SimphonyTransactionServices_base.ConvertToString(new DateTime(2024, 5, 6), "yyyy-MM-dd"));
            Assert.Equal("3.50", SimphonyTransactionServices_base.ConvertToString(3.5m, "0.00"));
            Assert.True(SimphonyTransactionServices_base.ConvertToBoolean("true"));
            Assert.Equal(42, SimphonyTransactionServices_base.ConvertToInt("42"));
            // ConvertToLong handles values beyond the int range.
            Assert.Equal(5000000000L, SimphonyTransactionServices_base.ConvertToLong("5000000000"));
            Assert.Equal(1.25m, SimphonyTransactionServices_base.ConvertToDecimal("1.25"));
            Assert.Equal(new DateTime(2024, 5, 6), SimphonyTransactionServices_base.ConvertToDateTime("2024-05-06"));
            // ConvertToByte takes either a numeric base or NumberStyles: ff in base 16 is 255, and
            // 1F as hex is 31.
            Assert.Equal(255, SimphonyTransactionServices_base.ConvertToByte("ff", 16));
            Assert.Equal(31, SimphonyTransactionServices_base.ConvertToByte("1F", NumberStyles.HexNumber));

            // The digest is uppercase hex with no separators, and the string and byte overloads
            // agree for ASCII text.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", SimphonyTransactionServices_base.ConvertToMD5Hashing("abc"));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", SimphonyTransactionServices_base.ConvertToMD5Hashing(Encoding.ASCII.GetBytes("abc")));
        }
    }
}
