/*
 * Declares key-based navigation: Configure ties a key to a page type, and the other members push
 * or remove pages by that key.
 */
using System;
using System.Threading.Tasks;

namespace simaknext.Services.Navigation
{
    public interface INavigationService
    {
        void Configure(string pageKey, Type pageType);
        Task NavigateAsync(string pageKey, bool animated = true);
        Task NavigateAsync(string pageKey, object parameter, bool animated = true);
        Task RemovePageFromBackStackAsync(string pageKey);
    }
}
