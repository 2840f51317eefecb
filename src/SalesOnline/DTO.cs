/*
 * Plain data carriers for menu entries, a configurable item with its option groups and options, a
 * cart with its lines and extras, checkout and session data, client records, locations and a
 * page-initialization payload. The classes hold no logic beyond property initializers and one
 * computed name. Many members are initialized to string.Empty, zero, Guid.Empty or new empty
 * lists, so they start non-null. Properties without an initializer start at the language default:
 * null for strings, Guid.Empty, DateTime.MinValue and 0. Several classes derive from _General.
 */
using System;
using System.Collections.Generic;
using SMART.WiSDoM.BI.Model._Util;


namespace SMART.WiSDoM.BI.Model.SalesOnline
{
    #region Menu

    /// <summary>
    /// Menu entry row. Unlike HeaderMenu, its dm_dm_fk is nullable and it also carries
    /// dm_ParentName, dm_IsDisabled and dm_OrderModeBitMask, so mapping the same data into both
    /// classes is not a one-to-one copy.
    /// </summary>
    public class D_Menu
    {
        public string _action { get; set; }
        public int dm_pk { get; set; }
        /// <summary>
        /// Nullable, so an entry with no parent value can hold null here; HeaderMenu.dm_dm_fk is a
        /// plain int and can only hold 0 in that case.
        /// </summary>
        public int? dm_dm_fk { get; set; }
        /// <summary>
        /// Starts at 1 rather than 0, so a newly constructed entry reports level 1 unless a caller
        /// sets it; HeaderMenu.dm_Level has no initializer and starts at 0.
        /// </summary>
        public int dm_Level { get; set; } = 1;
        public string dm_ParentName { get; set; }
        public string dm_Code { get; set; }
        public Guid dm_GUID { get; set; }
        public string dm_BERef { get; set; }
        public string dm_BEName { get; set; }
        public string dm_Name { get; set; }
        public string dm_ShortDescription { get; set; }
        public string dm_LongDescription { get; set; }
        public string dm_URL_1 { get; set; }
        public string dm_URL_2 { get; set; }
        public string dm_URL_3 { get; set; }
        public int dm_Order { get; set; }
        public string dm_RedirectionURL { get; set; }
        public bool dm_IsDisabled { get; set; }
        /// <summary>
        /// An int, so it has room for 32 flag bits; nothing in this class reads or tests them.
        /// </summary>
        public int dm_OrderModeBitMask { get; set; }
    }

    #endregion

    #region BuildYourOwn

    /// <summary>
    /// Every member has an initializer, so a freshly constructed instance has empty strings,
    /// Guid.Empty keys, a 0.00 price, empty lists and a default Client instead of nulls.
    /// </summary>
    public class BuildYourOwn : _General
    {
        public int dmi_pk { get; set; } = 0;
        public int dmi_dm_fk { get; set; } = 0;
        public string dmi_Code { get; set; } = string.Empty;
        public Guid dmi_GUID { get; set; } = Guid.Empty;
        /// <summary>
        /// Holds Guid.Empty until a caller assigns a cart identifier, so Guid.Empty is the only way
        /// to recognise an unassigned value.
        /// </summary>
        public Guid cartGuid { get; set; } = Guid.Empty;
        public string dmi_Name { get; set; } = string.Empty;
        public string dmi_ShortDescription { get; set; } = string.Empty;
        public decimal dmi_Price { get; set; } = 0.00M;
        public string dmi_URL_1 { get; set; } = string.Empty;
        public bool dmi_HasCustomize { get; set; } = false;
        public int dmi_wc_CustomizeType_fk { get; set; } = 0;

        /// <summary>
        /// header_Items and position_Items are two separate flat lists; nothing in this class links
        /// a position to a header, so any pairing depends on key values carried inside the items.
        /// </summary>
        public List<BuildYourOwn_Header> header_Items { get; set; } = new List<BuildYourOwn_Header>();

        public List<BuildYourOwn_Position> position_Items { get; set; } = new List<BuildYourOwn_Position>();

        /// <summary>
        /// Initialized to a new Client, so client is non-null and its fcli_CultureInfo starts as
        /// "it-IT" unless replaced.
        /// </summary>
        public Client client { get; set; } = new Client();
    }
    public class BuildYourOwn_Header
    {
        public long dmbh_pk { get; set; } = 0;
        public Guid dmbh_GUID { get; set; } = Guid.Empty;
        public string dmbh_Name { get; set; } = string.Empty;
        public string dmbh_ShortDecription { get; set; } = string.Empty;
        public bool dmbh_IsRequired { get; set; } = false;
        public int dmbh_Order { get; set; } = 0;
        public string dmbh_URL_1 { get; set; } = string.Empty;
        /// <summary>
        /// dmbh_Min and dmbh_Max both default to 0, and nothing here checks that Min does not
        /// exceed Max; the bounds are only stored.
        /// </summary>
        public int dmbh_Min { get; set; } = 0;
        public int dmbh_Max { get; set; } = 0;
        public long dmbh_wc_IngredientListType_fk { get; set; } = 0;
    }
    public class BuildYourOwn_Position
    {
        public long dmbp_pk { get; set; } = 0;
        public long dmbp_dmbh_fk { get; set; } = 0;
        public long dmbp_dmin_fk { get; set; } = 0;
        public string dmin_Code { get; set; } = string.Empty;
        public string dmin_Name { get; set; } = string.Empty;
        public string dmin_ShortDecription { get; set; } = string.Empty;
        public string dmin_URL_1 { get; set; } = string.Empty;
        public int dmin_Order { get; set; } = 0;
        public decimal dmbp_Price { get; set; } = 0.00M;
        /// <summary>
        /// Same name and type as CartLineExtra.fctlx_Qty, so a quantity can be copied between the
        /// two without conversion; it defaults to 0.
        /// </summary>
        public int fctlx_Qty { get; set; } = 0;
    }
    #endregion

    #region Cart
    /// <summary>
    /// Action has no initializer and starts as null, while the other strings start as string.Empty,
    /// so code reading Action has to allow for null.
    /// </summary>
    public class Cart : _General
    {
        public string Action { get; set; }
        public int fcth_pk { get; set; } = 0;
        /// <summary>
        /// No initializer, so this starts as Guid.Empty; the two DateTime properties below likewise
        /// start at DateTime.MinValue, the same value _planDateTime is given explicitly.
        /// </summary>
        public Guid fcth_CartGuid { get; set; }
        public string fcth_EncryptedCartGuid { get; set; } = string.Empty;
        public DateTime fcth_Date_StartDT { get; set; }
        public DateTime fcth_Date_LastTransactionDT { get; set; }
        /// <summary>
        /// Total, delivery charge and service charge are independent decimals; nothing in the class
        /// adds the charges into fcth_TotalValue or derives it from cartLines.
        /// </summary>
        public decimal fcth_TotalValue { get; set; } = 0.0M;
        public decimal fcth_DeliveryCharge { get; set; } = 0.0M;
        public decimal fcth_ServiceCharge { get; set; } = 0.0M;
        public int fcth_OrderMode { get; set; } = 0;

        public string fcth_OrderName { get; set; } = string.Empty;
        public long fcth_wc_Status_fk { get; set; } = 0;
        public long fcth_wlocb_fk { get; set; } = 0;
        public decimal fcth_Latitude { get; set; } = 0.0M;
        public decimal fcth_Longitude { get; set; } = 0.0M;
        public string fcth_TableNumber { get; set; } = string.Empty;
        public int fcth_GuestCount { get; set; } = 0;
        /// <summary>
        /// DateTime.MinValue is its unset value, so comparing against DateTime.MinValue separates
        /// an instance where nothing assigned a plan time.
        /// </summary>
        public DateTime _planDateTime { get; set; } = DateTime.MinValue;
        public int fcth_PreperationTimeMinutes { get; set; } = 0;
        public int fcth_DeliveryTimeMinutes { get; set; } = 0;
        public string fcth_Comments { get; set; } = string.Empty;
        public long fcth_fcli_fk { get; set; } = 0;
        public int fcth_wcurr_fk { get; set; } = 0;
        public string fcth_ClientIP { get; set; } = string.Empty;
        public string fcth_Email { get; set; } = string.Empty;
        public bool ReturnCart { get; set; } = false;
        /// <summary>
        /// A long, so it has 64 bits, the same width as CartLine.dmi_AllergenBitMask;
        /// CartLine._allergenfail is a separate flag and is not computed from these values by any
        /// code here.
        /// </summary>
        public long fcth_UndesiredAllergen { get; set; } = 0;

        public long fcth_wc_PaymentType_fk { get; set; } = 0;
        public string fcth_CardType { get; set; } = string.Empty;
        public string fcth_PaymentReference { get; set; } = string.Empty;
        public string fcth_TransactionReference { get; set; } = string.Empty;
        public string fcth_OrderReference { get; set; } = string.Empty;

        public Client client { get; set; } = new Client();
        /// <summary>
        /// Extras are kept in their own flat list instead of being nested under a line; each
        /// CartLineExtra carries fctlx_fctl_fk, an int like CartLine.fctl_pk.
        /// </summary>
        public List<CartLine> cartLines { get; set; } = new List<CartLine>();
        public List<CartLineExtra> cartLinesExtras { get; set; } = new List<CartLineExtra>();
    }

    /// <summary>
    /// Action starts as null as in Cart. dmi_IsInStock is the only bool here that starts as true,
    /// so a line built without stock data reports the item as in stock.
    /// </summary>
    public class CartLine : _General
    {

        public string Action { get; set; }
        public Guid User { get; set; } = Guid.Empty;
        public Guid fcth_CartGuid { get; set; } = Guid.Empty;
        public int fctl_pk { get; set; } = 0;
        public int fctl_PositionNumber { get; set; } = 0;
        public int fctl_ItemQty { get; set; } = 0;
        public decimal fctl_UnitPrice { get; set; } = 0.0M;
        /// <summary>
        /// Stored, not computed: with fctl_ItemQty 3 and fctl_UnitPrice 2.50 this stays 0.0 until a
        /// caller assigns 7.50.
        /// </summary>
        public decimal fctl_TotalPrice { get; set; } = 0.0M;
        public string fctl_PositionComment { get; set; } = string.Empty;
        public int dm_pk { get; set; } = 0;
        public string dm_Name { get; set; } = string.Empty;
        public string _path { get; set; } = string.Empty;
        public int dmi_pk { get; set; } = 0;
        public int dmi_dm_fk { get; set; } = 0;
        public string dmi_Code { get; set; } = string.Empty;
        public Guid dmi_GUID { get; set; } = Guid.Empty;
        public string dmi_BERef { get; set; } = string.Empty;
        public string dmi_Name { get; set; } = string.Empty;
        public string dmi_ShortDescription { get; set; } = string.Empty;
        public string dmi_LongDescription { get; set; } = string.Empty;
        public decimal dmi_Price { get; set; } = 0.00M;
        public string dmi_URL_1 { get; set; } = string.Empty;
        public string dmi_URL_2 { get; set; } = string.Empty;
        public string dmi_URL_3 { get; set; } = string.Empty;
        public int dmi_Order { get; set; } = 0;
        public bool dmi_HasCustomize { get; set; } = false;
        public int dmi_wc_CustomizeType_fk { get; set; } = 0;
        public bool dmi_IsInStock { get; set; } = true;
        public long dmi_AllergenBitMask { get; set; } = 0;
        public bool _allergenfail { get; set; } = false;
        public bool _favorite { get; set; } = false;
        public bool ReturnCart { get; set; } = false;
    }

    /// <summary>
    /// Does not derive from _General, unlike Cart and CartLine; fctlx_dmin_fk and fctlx_dmi_fk are
    /// long while fctlx_fctl_fk is int.
    /// </summary>
    public class CartLineExtra
    {
        public int fctlx_pk { get; set; } = 0;
        public int fctlx_fctl_fk { get; set; } = 0;
        public Guid fctlx_OptionGuid { get; set; } = Guid.Empty;
        public long fctlx_dmin_fk { get; set; } = 0;
        public string dmin_Name { get; set; } = string.Empty;
        public long fctlx_dmi_fk { get; set; } = 0;
        public decimal fctlx_UnitPrice { get; set; } = 0.00M;
        public int fctlx_Qty { get; set; } = 0;

    }

    /// <summary>
    /// No initializers: strings start null, fcth_CartGuid starts as Guid.Empty and both DateTime
    /// values start at DateTime.MinValue, so a partly filled Checkout carries nulls where a Cart
    /// would carry empty strings.
    /// </summary>
    public class Checkout : _General
    {
        public Guid fcth_CartGuid { get; set; }
        public string fcth_OrderReference { get; set; }
        public string wlocb_Address { get; set; }
        public string wlocb_Telephone { get; set; }
        public int fcth_OrderMode { get; set; }
        public string fcth_TableNumber { get; set; }
        public decimal fcth_TotalValue { get; set; }
        public long fcth_wlocb_fk { get; set; }
        public string wlocb_DisplayName { get; set; }
        public string fcth_PaymentReference { get; set; }
        public long fcth_wc_PaymentType_fk { get; set; }
        public DateTime fcth_PlanDateTime { get; set; }
        public DateTime fcth_FireDateTime { get; set; }
    }

    public class F_Cart_Header
    {
        public int fcth_pk { get; set; }
        public DateTime _date { get; set; }
        public string fcth_OrderReference { get; set; }
        public long fcth_wlocb_fk { get; set; }
        public int fcth_OrderMode { get; set; }
        public Guid fcth_CartGuid { get; set; }
    }

    public class F_Cart_Line
    {
        public int fctl_pk { get; set; }
        public int fctl_fcth_fk { get; set; }
        public int fctl_dmi_fk { get; set; }
        public string dmi_Name { get; set; }
        public string dmi_ShortDescription { get; set; }
        public string dmi_URL_1 { get; set; }
        public int fctl_ItemQty { get; set; }
    }
    #endregion

    #region Client

    /// <summary>
    /// Only fcli_Guid and fcli_CultureInfo have initializers; the four contact strings start as
    /// null.
    /// </summary>
    public class Client
    {
        public string fcli_Name { get; set; }
        public string fcli_Address { get; set; }
        public string fcli_Email { get; set; }
        public string fcli_MobileNumber { get; set; }
        public Guid fcli_Guid { get; set; } = Guid.Empty;
        /// <summary>
        /// Defaults to the culture name "it-IT", so any instance built without an explicit culture
        /// carries that value.
        /// </summary>
        public string fcli_CultureInfo { get; set; } = "it-IT";
    }

    public class F_Client
    {
        public int fcli_pk { get; set; }
        public Guid fcli_Guid { get; set; }
        public int fcli_wc_LoginType_fk { get; set; }
        public string fcli_Username { get; set; }
        public string fcli_Password { get; set; }

        public string fcli_Name { get; set; }
        public string fcli_Surname { get; set; }
        /// <summary>
        /// Computed on every read from fcli_Name and fcli_Surname; the empty setter discards
        /// assignments, including any made during deserialization. Example: Name "X" and Surname
        /// "Y" give "X Y". A null Surname formats as empty and leaves a trailing space ("X "), and
        /// both null give " ".
        /// </summary>
        public string fcli_FullName { get { return string.Format("{0} {1}", fcli_Name, fcli_Surname); } set { } }
        /// <summary>
        /// Evaluated at construction, so each instance gets the time it was created rather than a
        /// fixed value; the PageInit.ClientDetail instance gets the time its PageInit was built.
        /// </summary>
        public DateTime fcli_DOB { get; set; } = DateTime.Now;
        public string fcli_Gender { get; set; }
        public string fcli_Address { get; set; }
        public string fcli_Street { get; set; }
        public string fcli_Town { get; set; }
        public string fcli_Country { get; set; }
        public int fcli_wgeo_fk { get; set; }
        public string fcli_Email { get; set; }
        public string fcli_MobileNumber { get; set; }
        public bool fcli_IsVerified { get; set; }
        public bool fcli_IsDisabled { get; set; }
        public bool fcli_IsEmailPromo { get; set; }
        public bool fcli_IsSmsPromo { get; set; }
        public string fcli_Token { get; set; }
        public string fcli_TokenName { get; set; }
        public string fcli_TokenDomain { get; set; }
    }
    #endregion

    public class Delivery
    {
        /// <summary>
        /// Decimal, like the latitude and longitude on Cart and LocationBusinessEntity, so
        /// coordinates move between these classes without floating-point conversion.
        /// </summary>
        public decimal Longitude { get; set; }
        public decimal Latitude { get; set; }
    }

    /// <summary>
    /// No initializers, so numbers start at 0, strings at null and wlocb_Guid at Guid.Empty;
    /// wlocb_wlocb_fk has the same long type as wlocb_pk.
    /// </summary>
    public class LocationBusinessEntity : _General
    {
        public int _company { get; set; }
        public DateTime _date { get; set; }
        public int _installation { get; set; }
        public long wlocb_pk { get; set; }
        public long wlocb_wlocb_fk { get; set; }
        public Guid wlocb_Guid { get; set; }
        public string wlocb_Code { get; set; }
        public string wlocb_Name { get; set; }
        public string wlocb_DisplayName { get; set; }
        public int wlocb_Level { get; set; }
        public int wlocb_wc_BusinessEntityType_fk { get; set; }
        public long wlocb_wloca_Area_fk { get; set; }
        public long wlocb_wlocc_Category_fk { get; set; }
        public long wlocb_wlocf_Franchise_fk { get; set; }
        public int wlocb_wi_fk { get; set; }
        public int wlocb_StartingTimeHour { get; set; }
        public long wlocb_wgeo_fk { get; set; }
        public decimal wlocb_Latitude { get; set; }
        public decimal wlocb_Longitude { get; set; }
        public decimal wlocb_AreaInSqm { get; set; }
        public string wlocb_BERef { get; set; }
        public string wlocb_BEExtraParameter { get; set; }
        public int wlocb_Order { get; set; }
        public string wlocb_Address { get; set; }
        public string wlocb_Telephone { get; set; }
        public string wlocb_Email { get; set; }
        public int wlocb_wcurr_fk { get; set; }
        public int wlocb_wc_Vertical_fk { get; set; }
    }


    #region PageInitService
    /// <summary>
    /// Every list and ClientDetail is initialized, so a page payload built before any data is
    /// loaded has empty collections and a client object instead of nulls.
    /// </summary>
    public class PageInit : _General
    {
        public List<SessionVariables> SessionVariables { get; set; } = new List<SessionVariables>();
        public List<Setting> Settings { get; set; } = new List<Setting>();
        public List<HeaderMenu> Menu { get; set; } = new List<HeaderMenu>();
        public List<Placeholder> Placeholder { get; set; } = new List<Placeholder>();
        public F_Client ClientDetail { get; set; } = new F_Client();
        public List<Languages> Languages { get; set; } = new List<Languages>();

    }
    public class SessionVariables
    {
        public int fcth_OrderMode { get; set; }
        public long fcth_wlocb_fk { get; set; }
        public string wlocb_DisplayName { get; set; }
        public string wlocb_Address { get; set; }
        public string wlocb_Telephone { get; set; }
        public int fctl_CartItemCount { get; set; }
        public string fcth_OrderReference { get; set; }
        /// <summary>
        /// The date is a DateTime while fcth_PlanTime is a string, so date and time are carried
        /// separately; combining them means parsing the time text.
        /// </summary>
        public DateTime fcth_PlanDate { get; set; }
        public string fcth_PlanTime { get; set; }
        public long fcth_wc_PaymentType_fk { get; set; }
        public string fcth_Name { get; set; }
        public string fcth_MobileNumber { get; set; }
        public string fcth_Email { get; set; }
        public string fcth_Comments { get; set; }
    }
    /// <summary>
    /// Each row has two string value slots; any number, flag or date meaning has to be parsed from
    /// the text by whoever reads it.
    /// </summary>
    public class Setting
    {
        public long wsv_wlocb_fk { get; set; }
        public int wsv_wsd_fk { get; set; }
        public string wsv_Value { get; set; }
        public string wsv_Value2 { get; set; }
    }

    /// <summary>
    /// No initializers: dm_dm_fk and dm_Level start at 0 and strings start at null.
    /// </summary>
    public class HeaderMenu
    {
        public int dm_pk { get; set; }
        public int dm_dm_fk { get; set; }
        public int dm_Level { get; set; }
        public string dm_Code { get; set; }
        public Guid dm_GUID { get; set; }
        public string dm_BERef { get; set; }
        public string dm_Name { get; set; }
        public string dm_ShortDescription { get; set; }
        public string dm_LongDescription { get; set; }
        public string dm_URL_1 { get; set; }
        public string dm_URL_2 { get; set; }
        public string dm_URL_3 { get; set; }
        public int dm_Order { get; set; }
        public string dm_RedirectionURL { get; set; }

    }

    /// <summary>
    /// All members are initialized, so content strings are never null on a new instance; plh_plh_fk
    /// has the same int type as plh_pk.
    /// </summary>
    public class Placeholder
    {
        public int plh_pk { get; set; } = 0;
        public int plh_plh_fk { get; set; } = 0;
        public string plh_SectionCode { get; set; } = string.Empty;
        public int plh_wc_ContentType_fk { get; set; } = 0;
        public string plh_Content1 { get; set; } = string.Empty;
        public string plh_Content2 { get; set; } = string.Empty;
        public string plh_Content3 { get; set; } = string.Empty;
        public string plh_RedirectionURL { get; set; } = string.Empty;
        public int plh_Order { get; set; } = 0;
    }

    public class Languages
    {
        public string Language { get; set; }
        public string Info { get; set; }
        public string Flag { get; set; }
    }
    #endregion
}
