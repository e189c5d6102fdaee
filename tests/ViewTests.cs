using CylaBex.Pages;
using Xunit;

namespace ZalneRix.Tests
{
    public class ViewTests
    {
        [Fact]
        public void StorePageLoads()
        {
            TestApp.Run(() => Assert.NotNull(new StorePage().Content));
        }
    }
}
