/*
 * Creates pages by reflection from types registered under string keys, and pushes or removes them
 * on a NavigationPage. A key must be configured before it is used. A NavigationPage main page or a
 * call to SetRootPage must exist before anything is pushed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.ViewModels;
using Xamarin.Forms;

namespace simaknext.Services.Navigation
{
    // Callers are on the UI thread.
    public class ViewNavigationService : INavigationService
    {
        private readonly Dictionary<string, Type> _halaman = new Dictionary<string, Type>();
        private NavigationPage _root;

        private NavigationPage Root => Application.Current?.MainPage as NavigationPage ?? _root;

        public void Configure(string pageKey, Type pageType)
        {
            _halaman[pageKey] = pageType;
        }

        public Page SetRootPage(string rootPageKey)
        {
            _root = new NavigationPage(BuatHalaman(rootPageKey, null));
            return _root;
        }

        public Task NavigateAsync(string pageKey, bool animated = true)
        {
            return NavigateAsync(pageKey, null, animated);
        }

        public async Task NavigateAsync(string pageKey, object parameter, bool animated = true)
        {
            var page = BuatHalaman(pageKey, parameter);
            // InitializeAsync runs after the push, with the same parameter, so a view model loads
            // while its page is already shown.
            await Root.PushAsync(page, animated);
            if (page.BindingContext is BaseViewModel viewModel)
            {
                await viewModel.InitializeAsync(parameter);
            }
        }

        public Task RemovePageFromBackStackAsync(string pageKey)
        {
            var navigation = Root.Navigation;
            // Matching is by exact runtime type, and only the first matching page is removed. The
            // key is looked up inside the predicate, so an unknown key throws only when the stack
            // has pages.
            var page = navigation.NavigationStack.FirstOrDefault(p => p.GetType() == _halaman[pageKey]);
            if (page != null)
            {
                navigation.RemovePage(page);
            }
            return Task.CompletedTask;
        }

        private Page BuatHalaman(string pageKey, object parameter)
        {
            var type = _halaman[pageKey];
            // With a non-null parameter, a public constructor taking its runtime type is used if
            // there is one. Otherwise the parameterless constructor is used, and the parameter
            // reaches only InitializeAsync.
            var constructor = parameter == null ? null : type.GetConstructor(new[] { parameter.GetType() });
            return constructor != null
                ? (Page)constructor.Invoke(new[] { parameter })
                : (Page)Activator.CreateInstance(type);
        }
    }
}
