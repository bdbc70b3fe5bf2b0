/*
 * Page that takes its view model from the TinyIoC container and starts that view model's data load
 * once, on first appearance.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Essentials;

namespace simaknext.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AkademikMenu : ContentPage
	{
		/// <summary>
		/// Static, so all instances share it, and each constructor sets it back to true.
		/// </summary>
		private static Boolean _firstTime;

		public AkademikMenu()
		{
			_firstTime = true;
			InitializeComponent();
			BindingContext = TinyIoCContainer.Current.Resolve<AkademikMenuViewModel>();
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
		}

		protected override void OnAppearing()
		{
			if (_firstTime)
			{
				var viewModel = BindingContext as AkademikMenuViewModel;
				if (viewModel != null)
				{
					// Runs LoadData on a thread-pool thread without awaiting it, so OnAppearing
					// returns before loading ends.
					Task.Run(async () =>
					{
						await viewModel.LoadData();
					});
				}
				// Later appearances skip the load until another instance is constructed.
				_firstTime = false;
			}
		}
	}
}
