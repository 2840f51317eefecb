/*
 * Builds the XML for one ordered menu item and its condiments from an FBOItem. Parse copies an
 * FBOItem's fields and turns each entry of its IngredientList into a condiment, recursively.
 * GetMenuItemXML is then called on the top item. It renders each condiment through a recursive
 * call with isCondiment set, then writes its own fields under a MenuItem child, adding optional
 * elements only when they carry a value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SMART.WiSDoM.BI.Model.SimphonyObjects
{
    public class MenuItem
    {
        public long MiObjectNum;
        public int? MiMenuLevel;
        public int? MiSubLevel;
        public int? MiPriceLevel;
        public decimal MiOverridePrice;
        public string MiReference;
        public int DiscObjectNum;
        public decimal DiscAmount;
        public string DiscReference;
        /// <summary>
        /// Must not be null when the item is rendered as a non-condiment, since GetMenuItemXML
        /// loops over it; Parse always sets it, empty when there are no ingredients.
        /// </summary>
        public MenuItem[] Condiments;

        public XmlNode GetMenuItemXML(XmlDocument _xmldocument, bool isNew, bool isCondiment, string nodeName)
        {
            XmlNode menuItemNode = _xmldocument.CreateElement(nodeName);
            // A condiment writes its fields straight onto its own node; only a top item gets the
            // extra MenuItem child below.
            XmlNode definitionNode = menuItemNode;

            if (!isCondiment)
            {
                XmlNode condimentsElmt = _xmldocument.CreateElement("Condiments");
                string condimentNodeName = (isNew ? "SimphonyPosApi_MenuItemDefinitionEx" : "SimphonyPosApi_MenuItemDefinition");
                // Condiments are rendered with isCondiment true, so their own Condiments are never
                // written, even when Parse filled them from nested ingredients.
                foreach (MenuItem rCondiment in Condiments)
                    condimentsElmt.AppendChild(rCondiment.GetMenuItemXML(_xmldocument, isNew, true, condimentNodeName));

                definitionNode = _xmldocument.CreateElement("MenuItem");
                // Condiments goes ahead of the MenuItem definition in the output.
                menuItemNode.AppendChild(condimentsElmt);
                menuItemNode.AppendChild(definitionNode);
            }

            AppendElement(_xmldocument, definitionNode, "MiObjectNum", MiObjectNum.ToString());
            if (MiMenuLevel.HasValue) AppendElement(_xmldocument, definitionNode, "MiMenuLevel", MiMenuLevel.Value.ToString());
            if (MiSubLevel.HasValue) AppendElement(_xmldocument, definitionNode, "MiSubLevel", MiSubLevel.Value.ToString());
            if (MiPriceLevel.HasValue) AppendElement(_xmldocument, definitionNode, "MiPriceLevel", MiPriceLevel.Value.ToString());
            // Zero or negative prices are left out; 3.5 is written as 3.50 whatever the current
            // culture.
            if (MiOverridePrice > 0) AppendElement(_xmldocument, definitionNode, "MiOverridePrice", MiOverridePrice.ToString("0.00", CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(MiReference)) AppendElement(_xmldocument, definitionNode, "MiReference", MiReference);

            // A DiscObjectNum of zero or less means no discount and skips the whole ItemDiscount
            // block.
            if (DiscObjectNum > 0)
            {
                XmlNode discountElmt = _xmldocument.CreateElement("ItemDiscount");
                AppendElement(_xmldocument, discountElmt, "DiscObjectNum", DiscObjectNum.ToString());
                AppendElement(_xmldocument, discountElmt, "DiscAmountOrPercent", DiscAmount.ToString("0.00", CultureInfo.InvariantCulture));
                AppendElement(_xmldocument, discountElmt, "DiscReference", DiscReference);
                definitionNode.AppendChild(discountElmt);
            }

            return menuItemNode;
        }

        private static void AppendElement(XmlDocument _xmldocument, XmlNode parent, string name, string value)
        {
            XmlNode elmt = _xmldocument.CreateElement(name);
            elmt.AppendChild(_xmldocument.CreateTextNode(value));
            parent.AppendChild(elmt);
        }

        public static MenuItem Parse(FBOItem item)
        {
            List<MenuItem> condiments = new List<MenuItem>();
            foreach (FBOItem ingredient in item.IngredientList)
                condiments.Add(MenuItem.Parse(ingredient));

            return new MenuItem()
            {
                MiObjectNum = item.ItemPK,
                MiMenuLevel = item.Level_M,
                MiSubLevel = item.Level_S,
                MiPriceLevel = item.Level_P,
                MiOverridePrice = item.ItemValueEuro,
                MiReference = item.ItemRemarks,
                DiscObjectNum = item.DiscountNumber,
                DiscAmount = item.DiscountAmountEuro,
                DiscReference = item.DiscountReference,
                Condiments = condiments.ToArray()
            };
        }
    }
}
