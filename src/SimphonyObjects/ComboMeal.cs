/*
 * Turns FBOComboMeal records into ComboMeal objects and writes each one as an XML element built
 * from its item elements. Parse maps the main item, menu item and side items through
 * MenuItem.Parse, so GetComboMealXML can later loop over the side items. GetComboMealXML picks the
 * root and side-item element names from isNew and builds each item with MenuItem.GetMenuItemXML.
 */
using System.Collections.Generic;
using System.Xml;

namespace SMART.WiSDoM.BI.Model.SimphonyObjects
{
    public class ComboMeal
    {        
        public MenuItem MainItem;
        public MenuItem MenuItem;
        public long ComboMealObjectNumber;
        public MenuItem[] SideItems;

        /// <summary>
        /// The returned node is created by _xmldocument but not attached to it, so the caller must
        /// append it. When isNew is true, the Condiments child is removed from every item element.
        /// </summary>
        public XmlNode GetComboMealXML(XmlDocument _xmldocument, bool isNew)
        {
            try
            {
                string modelName = (isNew ? "SimphonyPosApi_ComboMealEx" : "SimphonyPosApi_ComboMeal");
                XmlNode comboMealNode = _xmldocument.CreateElement(modelName);

                XmlNode comboMealObjectNumElmt = _xmldocument.CreateElement("ComboMealObjectNum");
                comboMealObjectNumElmt.AppendChild(_xmldocument.CreateTextNode(ComboMealObjectNumber.ToString()));

                XmlNode mainItemElmt;
                string mainItemNodeName = "ComboMealMainItem";
                // A null MainItem still gives an empty ComboMealMainItem element, so the element
                // is always written; MenuItem below works the same way.
                if (MainItem != null)
                {
                    mainItemElmt = MainItem.GetMenuItemXML(_xmldocument, isNew, false, mainItemNodeName);
                    if (isNew) mainItemElmt.RemoveChild(mainItemElmt.SelectSingleNode("./Condiments"));
                }
                else
                    mainItemElmt = _xmldocument.CreateElement("ComboMealMainItem");

                XmlNode menuItemElmt;
                string menuItemNodeName = "ComboMealMenuItem";
                if (MenuItem != null)
                {
                    menuItemElmt = MenuItem.GetMenuItemXML(_xmldocument, isNew, false, menuItemNodeName);
                    if (isNew) menuItemElmt.RemoveChild(menuItemElmt.SelectSingleNode("./Condiments"));
                }                    
                else
                    menuItemElmt = _xmldocument.CreateElement("ComboMealMenuItem");

                XmlNode sideItemsNodeElmt = _xmldocument.CreateElement("SideItems");

                // SideItems must not be null here: Parse sets it to an empty array at least, but
                // an instance filled in directly may leave it null.
                foreach (MenuItem rSideItem in SideItems)
                {
                    // Side items take the model name as their tag, so isNew true gives
                    // SimphonyPosApi_MenuItemEx.
                    string sideItemNodeName = (isNew ? "SimphonyPosApi_MenuItemEx" : "SimphonyPosApi_MenuItem");
                    XmlNode sideItemnode = rSideItem.GetMenuItemXML(_xmldocument, isNew, false, sideItemNodeName);
                    if (isNew) sideItemnode.RemoveChild(sideItemnode.SelectSingleNode("./Condiments"));
                    sideItemsNodeElmt.AppendChild(sideItemnode);
                }

                // The append order fixes the child order: main item, menu item, object number,
                // then SideItems.
                comboMealNode.AppendChild(mainItemElmt);
                comboMealNode.AppendChild(menuItemElmt);
                comboMealNode.AppendChild(comboMealObjectNumElmt);
                comboMealNode.AppendChild(sideItemsNodeElmt);

                return comboMealNode;
            }
            catch
            {
                throw;
            }
        }

        public static ComboMeal Parse(FBOComboMeal item)
        {
            ComboMeal mInstance = new ComboMeal()
            {
                ComboMealObjectNumber = item.ComboMealObjectNumber,
                MainItem = item.CBMainItem == null ? null : MenuItem.Parse(item.CBMainItem),
                MenuItem = item.CBMenuItem == null ? null : MenuItem.Parse(item.CBMenuItem),
                SideItems = new MenuItem[0],
            };

            if (item.CBSideItems != null)
            {
                List<MenuItem> sideItem = new List<MenuItem>();
                foreach (FBOItem sitem in item.CBSideItems)
                    sideItem.Add(MenuItem.Parse(sitem));
                mInstance.SideItems = sideItem.ToArray();
            }

            return mInstance;
        }

        /// <summary>
        /// Returns one ComboMeal per input, in the same order; a null array makes the foreach
        /// throw.
        /// </summary>
        public static ComboMeal[] Parse(FBOComboMeal[] combomeals)
        {
            List<ComboMeal> mComboMeals = new List<ComboMeal>();
            foreach (var combomeal in combomeals)
                mComboMeals.Add(ComboMeal.Parse(combomeal));

            return mComboMeals.ToArray();
        }
    }
}
