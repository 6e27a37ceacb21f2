/*
 * Tests the item model UID02124AM directly, with no request or screen involved, against a database
 * rebuilt for each test. The constructor gives each test items A1 to A3 and user u1 granted every
 * action. Each test builds records with Item, calls Retrieves, AddNew, Update, Delete or Search,
 * and reads the result through Logistic, where "" means no rule failed. Tests that write to the
 * database while holding a model close or commit its Trans first.
 */
using System.Data;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UserPanel.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own fresh database.
        /// </summary>
        public ModelTests()
        {
            TestDb.Create();
        }

        /// <summary>
        /// Only the first collected exception is checked, which is enough when a single rule is
        /// expected to fail.
        /// </summary>
        private static string Logistic(UID02124AE oE)
        {
            return oE.Exceptions.Count > 0 ? oE.Exceptions[0].Logistic : "";
        }

        private static UID02124AE Item(string cITEM_NO)
        {
            UID02124AE oE = new UID02124AE();
            oE.ITEM_NO = cITEM_NO;
            return oE;
        }

        /// <summary>
        /// The defined code, such as FIRST, NEXT or LOOKUP, travels in UDEF_CODE. The record passed
        /// in supplies the position or key that the browse starts from.
        /// </summary>
        private static UID02124AE Retrieve(UID02124AM oModel, string cDefined_Code, UID02124AE oE)
        {
            XEventArgs oArgs = new XEventArgs();
            oArgs.UDEF_CODE = cDefined_Code;
            return oModel.Retrieves(oArgs, oE);
        }

        /// <summary>
        /// User nobody never gets a Grant, so it has no ZZDOCSRIGHT rows. The keys would pass the
        /// record rules for u1: B1 is new and A1 exists. Each call therefore shows which right its
        /// action checks.
        /// </summary>
        [Fact]
        public void MissingRightsRefuseEachAction()
        {
            UID02124AM oModel = TestDb.Model("nobody");
            Assert.Equal("NotAccessRight", Logistic(Retrieve(oModel, "FIRST", Item(""))));
            Assert.Equal("NotAddnewRight", Logistic(oModel.AddNew(Item("B1"))));
            Assert.Equal("NotUpdateRight", Logistic(oModel.Update(Item("A1"))));
            Assert.Equal("NotDeleteRight", Logistic(oModel.Delete(Item("A1"))));
        }

        [Fact]
        public void RecordRulesRefuseBadKeysAndUnits()
        {
            // KG is not among the units Create inserts, which are PCS and BOX, so adding B1 with
            // it gives DataNotFd. A1 already exists, and an empty ITEM_NO is refused before Update
            // or Delete.
            UID02124AM oModel = TestDb.Model("u1");
            UID02124AE oE = Item("B1");
            oE.UOM_CODE = "KG";
            Assert.Equal("DataNotFd", Logistic(oModel.AddNew(oE)));
            Assert.Equal("DataExist", Logistic(oModel.AddNew(Item("A1"))));
            Assert.Equal("DataMiss", Logistic(oModel.Update(Item(""))));
            Assert.Equal("DataMiss", Logistic(oModel.Delete(Item(""))));
        }

        [Fact]
        public void BrowsingStopsAtTheEndsAndFollowsTheOrderSetting()
        {
            UID02124AM oModel = TestDb.Model("u1");
            UID02124AE oE = Item("");
            // A3 is the last of the three keys, so NEXT from P_DATA A3 gives DataEOF. A1 is the
            // first, so PREV from it gives DataBOF. In the second case the position comes from
            // ITEM_NO, because no P_DATA is set.
            oE.P_DATA = "A3";
            Assert.Equal("DataEOF", Logistic(Retrieve(oModel, "NEXT", oE)));
            Assert.Equal("DataBOF", Logistic(Retrieve(oModel, "PREV", Item("A1"))));
            // The first model's Trans is closed before the setting is written on TestDb's separate
            // connection.
            oModel.Trans.Close();

            TestDb.Exec("INSERT INTO ZZSETTING VALUES ('u1', 'ZZOrderByAsc', 'NO')");
            // A new model is built after ZZOrderByAsc is stored as NO for u1, and its FIRST then
            // gives A3, the highest key, instead of A1.
            Assert.Equal("A3", Retrieve(TestDb.Model("u1"), "FIRST", Item("")).ITEM_NO);
        }

        [Fact]
        public void SecurityCodeHidesOtherRowsAndIsStampedOnNewOnes()
        {
            TestDb.Grant("s1");
            // s1 holds code EAST with right 30 on PARTBLM, and only A2 carries EAST. FIRST
            // therefore gives A2, not A1.
            TestDb.Exec("INSERT INTO ZZDATARIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('s1', 'PARTBLM', 'EAST', 30)");
            TestDb.Exec("UPDATE PARTBLM SET ZSECURITY_CODE1 = 'EAST' WHERE ITEM_NO = 'A2'");
            UID02124AM oModel = TestDb.Model("s1");
            Assert.Equal("A2", Retrieve(oModel, "FIRST", Item("")).ITEM_NO);

            Assert.Equal("", Logistic(oModel.AddNew(Item("B1"))));
            // The insert is committed so the separate connection in TestDb.Exec can read B1. The
            // query checks that the new row was stamped with the user's code and right.
            oModel.Trans.Commit();
            Assert.Equal("EAST 30", TestDb.Exec("SELECT ZSECURITY_CODE1 || ' ' || ZSECURITY_RIGHT FROM PARTBLM WHERE ITEM_NO = 'B1'"));

            // A UOMTBLM data right of WEST, with PCS stamped WEST, still lets s1 save A2 with unit
            // PCS without an exception.
            TestDb.Exec("INSERT INTO ZZDATARIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('s1', 'UOMTBLM', 'WEST')");
            TestDb.Exec("UPDATE UOMTBLM SET ZSECURITY_CODE1 = 'WEST' WHERE UOM_CODE = 'PCS'");
            UID02124AE oE = Item("A2");
            oE.UOM_CODE = "PCS";
            Assert.Equal("", Logistic(oModel.Update(oE)));
        }

        [Fact]
        public void LookupOverAnyColumnFindsAnItemByItsAlias()
        {
            XEventArgs oArgs = new XEventArgs();
            oArgs.UDEF_CODE = "LOOKUP";
            oArgs.Data["LOOKUP_DATA"] = "BNT";
            // The column list starts with ";" and names each searchable column with its table. BNT
            // matches only A2's ITEM_ALIAS_NAME.
            oArgs.Data["LOOKUP_COLUMN_NAME"] = ";PARTBLM.ITEM_NO;PARTBLM.ITEM_NAME01;PARTBLM.UOM_CODE;PARTBLM.ITEM_NAME02;PARTBLM.ITEM_ABBR_NAME;PARTBLM.ITEM_ALIAS_NAME";
            Assert.Equal("A2", TestDb.Model("u1").Retrieves(oArgs, Item("")).ITEM_NO);
        }

        [Fact]
        public void SearchListsTheMatchingItemsWithTheirKeys()
        {
            XEventArgs oArgs = new XEventArgs();
            // T1 names the column and V1 the text. "nut" is in Beta nut (A2) and Gamma nut (A3),
            // so two rows come back, within the Top of 10.
            oArgs.Top = 10;
            oArgs.Data["T1"] = "ITEM_NAME01";
            oArgs.Data["V1"] = "nut";
            UID02124AM oModel = TestDb.Model("u1");
            DataTable oRows = oModel.Search(oArgs, Item("")).Wxf.Table;
            oModel.Trans.Close();

            Assert.Equal(2, oRows.Rows.Count);
            foreach (DataRow oRow in oRows.Rows)
            {
                // Each row's PK_DATA is a '|'-separated list of Base64 pieces, and each piece
                // decodes to name=value. The decoded ITEM_NO must equal the row's own ITEM_NO
                // column.
                Spliter oSpliter = new Spliter((string)oRow["PK_DATA"]);
                oSpliter.Separator = '|';
                oSpliter.Separatorb = '=';
                oSpliter.DecodeBase64 = true;
                oSpliter.Split();
                Assert.Equal(oRow["ITEM_NO"], oSpliter["ITEM_NO"]);
                Assert.Contains("nut", (string)oRow["ITEM_NAME01"]);
            }
            Assert.Equal("NotAccessRight", Logistic(TestDb.Model("nobody").Search(oArgs, Item(""))));
        }
    }
}
