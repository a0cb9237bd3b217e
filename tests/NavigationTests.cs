/*
 * Checks that navigation starts on a HomeViewModel and that the home command replaces it with a
 * new instance. That instance's Transports are filled only after a short delay, so the test polls.
 */
using LoginPage.ViewModel;
using System.Threading.Tasks;
using Xunit;

namespace LoginPage.Tests
{
    public class NavigationTests : TestDatabase
    {
        // The other three commands build WPF UserControls, which Mono can't create.
        [Fact]
        public async Task StartsOnHomeAndHomeCommandShowsANewHome()
        {
            var vm = new NavigationViewModel();
            var start = Assert.IsType<HomeViewModel>(vm.CurrentView);

            vm.HomeCommand.Execute(null);

            var home = Assert.IsType<HomeViewModel>(vm.CurrentView);
            Assert.NotSame(start, home);
            Assert.True(await TestDatabase.Eventually(() => home.Transports != null));
        }
    }
}
