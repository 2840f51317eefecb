/*
 * Loads a check from the file named by the first argument using BaseClass.FromJSON, prints its two
 * joined order-line texts and its paid total, then builds an XML envelope with one element per
 * combo meal and prints the whole document.
 */
using System;
using System.IO;
using System.Xml;
using SMART.WiSDoM.BI.Model;
using SMART.WiSDoM.BI.Model.SimphonyObjects;

namespace OrderToSimphony
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Needs at least one argument; with none, args[0] throws IndexOutOfRangeException
            // before anything is printed.
            FBOCheck check = BaseClass.FromJSON<FBOCheck>(File.ReadAllText(args[0]));

            Console.WriteLine(check.OrderLinesJoined_TS);
            Console.WriteLine();
            Console.WriteLine(check.OrderLinesJoined_Deliverect);
            Console.WriteLine();
            Console.WriteLine("Paid: {0}", check.PaymentPaidAmountTotalEuro);
            Console.WriteLine();

            XmlDocument envelope = SimphonyTransactionServices_utility.LoadXMLDocument(SimphonyTransactionServices_basefactory.XML_ENVELOPE);
            XmlNode body = envelope.DocumentElement.FirstChild;
            foreach (ComboMeal meal in ComboMeal.Parse(check.ComboMealsArray))
                body.AppendChild(meal.GetComboMealXML(envelope, SimphonyTransactionServices_basefactory.USE_NEW_FLAG));
            Console.WriteLine(envelope.OuterXml);
        }
    }
}
