using System.Threading.Tasks;
using Xunit;

namespace simaknext.Tests
{
    public class SmokeTests : AppTest
    {
        [Fact]
        public void AppStartsOnLogin()
        {
            Start();
            Shown<Views.Login>();
        }
    }
}
