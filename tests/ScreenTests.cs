using Xunit;

namespace UserPanel.Tests
{
    public class ScreenTests
    {
        public ScreenTests()
        {
            TestDb.Create();
        }

        [Fact]
        public void OpeningShowsTheMasterItemElseTheFirst()
        {
            var oSession = TestDb.NewSession();
            Assert.Equal("A1", TestDb.Field(TestDb.Page(oSession, "ZZEventArgs=RETRIEVE,"), "ITEM_NO"));
        }
    }
}
