/*
 * Drives the screen UID02124AUI through whole requests made by TestDb.Page, signed on as u1. The
 * checks read field values back from the HTML or query the database. One session collection lives
 * for the length of a test, so values a request leaves in ZZPanels, or that a test puts there,
 * reach the next request. Panels belonging to other screens, such as UID02201A, are set by hand to
 * stand in for a master item picked elsewhere.
 */
using System.Web;
using System.Web.SessionState;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Xunit;

namespace UserPanel.Tests
{
    public class ScreenTests
    {
        private SessionStateItemCollection _Session = new SessionStateItemCollection();

        public ScreenTests()
        {
            TestDb.Create();
        }

        private string Page(string cFields)
        {
            return TestDb.Page(_Session, cFields);
        }

        /// <summary>
        /// The session indexer gives null for a name not yet stored, so Panels can be used only
        /// after a Page call has put ZZPanels into the session.
        /// </summary>
        private ZZPanels Panels
        {
            get { return (ZZPanels)_Session["ZZPanels"]; }
        }

        [Fact]
        public void OpeningShowsTheMasterItemElseTheFirst()
        {
            // With no master item set, RETRIEVE with an empty defined code shows the first item,
            // A1. After XITEM_NO is set to A2, the same request shows A2.
            Assert.Equal("A1", TestDb.Field(Page("ZZEventArgs=RETRIEVE,"), "ITEM_NO"));
            Panels["UID02201A", "XITEM_NO"] = "A2";
            Assert.Equal("A2", TestDb.Field(Page("ZZEventArgs=RETRIEVE,"), "ITEM_NO"));
        }

        [Fact]
        public void FirstLastAndNextBrowseTheItems()
        {
            // FIRST is read from the P_DATA field, which holds the key the page is positioned on.
            // The later NEXT and PREV requests pass that position back in P_DATA.
            Assert.Equal("A1", TestDb.Field(Page("ZZEventArgs=RETRIEVE,FIRST"), "P_DATA"));
            Assert.Equal("A3", TestDb.Field(Page("ZZEventArgs=RETRIEVE,LAST"), "ITEM_NO"));
            Assert.Equal("A2", TestDb.Field(Page("ZZEventArgs=RETRIEVE,NEXT&P_DATA=A1"), "ITEM_NO"));
            Assert.Equal("A2", TestDb.Field(Page("ZZEventArgs=RETRIEVE,PREV&P_DATA=A3"), "ITEM_NO"));
            Panels["UID02201A", "XITEM_NO"] = "A1";
            // With no P_DATA posted, NEXT starts from the master item A1 and so shows A2.
            Assert.Equal("A2", TestDb.Field(Page("ZZEventArgs=RETRIEVE,NEXT"), "ITEM_NO"));
        }

        [Fact]
        public void LookupFindsAndActiveTabRestoresTheSearch()
        {
            // A lookup for "Beta" in ITEM_NAME01 finds A2. ACTIVETAB then renders the column list
            // with ITEM_NAME01 selected.
            Assert.Equal("A2", TestDb.Field(Page("ZZEventArgs=RETRIEVE,LOOKUP&ZZLookup=Beta&ZZWebOption=ITEM_NAME01"), "ITEM_NO"));
            Assert.Contains("<option selected>ITEM_NAME01</option>", Page("ZZEventArgs=RETRIEVE,ACTIVETAB"));

            // An empty ZZWebOption still finds A3 by its key. ACTIVETAB then refills ZZLookup with
            // A3.
            Assert.Equal("A3", TestDb.Field(Page("ZZEventArgs=RETRIEVE,LOOKUP&ZZLookup=A3&ZZWebOption="), "ITEM_NO"));
            Assert.Equal("A3", TestDb.Field(Page("ZZEventArgs=RETRIEVE,ACTIVETAB"), "ZZLookup"));
            // The lookup text and column kept under UID02124A are posted back unchanged and give
            // A3 again.
            Assert.Equal("A3", TestDb.Field(Page("ZZEventArgs=RETRIEVE,LOOKUP&ZZLookup=" + Panels["UID02124A", "lookup"]
                + "&ZZWebOption=" + Panels["UID02124A", "column"]), "ITEM_NO"));
        }

        [Fact]
        public void PickupShowsThePickedItem()
        {
            // The first request only creates ZZPanels in the session, so the next line can set a
            // value in it.
            Page("");
            Panels["UID02201A", "XITEM_NO"] = "A3";
            // The Base64 text is URL-encoded because '+', '/' and '=' in it would otherwise be
            // changed when the query string is parsed.
            Assert.Equal("A3", TestDb.Field(Page("ZZEventArgs=RETRIEVE,PICKUP&ZZEventOpts=" + HttpUtility.UrlEncode(ZZGeneral.Base64Encoder("ITEM_NO=A3"))), "ITEM_NO"));
        }

        [Fact]
        public void DefaultFillsTheScreenDefaults()
        {
            // Two ZZDEFAULT rows for the screen supply BOX and 2.5. DEFAULT shows them while
            // keeping the posted ITEM_NAME01.
            TestDb.Exec("INSERT INTO ZZDEFAULT VALUES ('UID02124A', 'UOM_CODE', 'BOX'), ('UID02124A', 'MIN_STK', '2.5')");
            string cPage = Page("ZZEventArgs=DEFAULT,&ITEM_NAME01=New");
            Assert.Equal("BOX", TestDb.Field(cPage, "UOM_CODE"));
            Assert.Equal("2.5", TestDb.Field(cPage, "MIN_STK"));
            Assert.Equal("New", TestDb.Field(cPage, "ITEM_NAME01"));
        }

        [Fact]
        public void AddNewStoresTheItemWithItsAuditUser()
        {
            string cPage = Page("ZZEventArgs=ADDNEW,&ITEM_NO=B1&ITEM_NAME01=Delta&UOM_CODE=PCS&MIN_ORD=12.5");
            // The audit user comes from ZZLOGON_ID=u1, which Page adds to every request. It
            // appears in UZADD_USER on the page and in ZADD_USER in the table.
            Assert.Equal("u1", TestDb.Field(cPage, "UZADD_USER"));
            Assert.Equal("Delta 12.5 u1", TestDb.Exec("SELECT ITEM_NAME01 || ' ' || MIN_ORD || ' ' || ZADD_USER FROM PARTBLM WHERE ITEM_NO = 'B1'"));
        }

        [Fact]
        public void UpdateSavesTheChange()
        {
            string cPage = Page("ZZEventArgs=UPDATE,&ITEM_NO=A1&ITEM_NAME01=Alpha pin&UOM_CODE=BOX&MIN_STK=3");
            Assert.Equal("u1", TestDb.Field(cPage, "UZCHG_USER"));
            Assert.Equal("Alpha pin BOX 3", TestDb.Exec("SELECT ITEM_NAME01 || ' ' || UOM_CODE || ' ' || MIN_STK FROM PARTBLM WHERE ITEM_NO = 'A1'"));
            // A later request shows the new name, so the update was committed and did not stay
            // only in the page.
            Assert.Equal("Alpha pin", TestDb.Field(Page("ZZEventArgs=RETRIEVE,FIRST"), "ITEM_NAME01"));
        }

        [Fact]
        public void DeleteRemovesTheItemAndShowsTheNext()
        {
            // After A2 is deleted, the page moves on to A3. COUNT(*) is compared as a long, the
            // boxed type Exec returns it in here.
            Assert.Equal("A3", TestDb.Field(Page("ZZEventArgs=DELETE,&ITEM_NO=A2&P_DATA=A2"), "ITEM_NO"));
            Assert.Equal(0L, TestDb.Exec("SELECT COUNT(*) FROM PARTBLM WHERE ITEM_NO = 'A2'"));
        }

        [Fact]
        public void UserDefinedActionKeepsTheRecord()
        {
            // PRINT is none of the five built-in actions, so it goes to OnUserDef with LABEL. The
            // posted values still render, and the exception list stays empty.
            string cPage = Page("ZZEventArgs=PRINT,LABEL&ITEM_NO=A2&ITEM_NAME01=Beta nut");
            Assert.Equal("Beta nut", TestDb.Field(cPage, "ITEM_NAME01"));
            Assert.Contains("<ul class=\"exceptions\"></ul>", cPage);
        }

        [Fact]
        public void FailureInsideAHandlerIsRolledBackAndThePageRenders()
        {
            // The trigger makes every insert into PARTBLM fail. The page must still render through
            // its closing tags, list UID02124A SystemError, and leave no B1 behind.
            TestDb.Exec("CREATE TRIGGER PARTBLM_FAIL AFTER INSERT ON PARTBLM BEGIN SELECT RAISE(FAIL, 'refused'); END");
            string cPage = Page("ZZEventArgs=ADDNEW,&ITEM_NO=B1&UOM_CODE=PCS");
            Assert.EndsWith("</form></body></html>", cPage);
            Assert.Contains("<li>UID02124A SystemError </li>", cPage);
            Assert.Equal(0L, TestDb.Exec("SELECT COUNT(*) FROM PARTBLM WHERE ITEM_NO = 'B1'"));
        }
    }
}
