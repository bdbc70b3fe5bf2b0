/*
 * Provides a shared view-model base: OnPropertyChanged raises PropertyChanged using the caller's
 * member name, IsBusy notifies through it, and InitializeAsync is a hook that completes at once
 * unless a subclass overrides it to use navigation data.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace simaknext.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private bool _isBusy = false;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual Task InitializeAsync(object navigationData)
        {
            return Task.FromResult(false);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // Equal values return early, so setting the same state again raises no event.
                if (_isBusy == value)
                {
                    return;
                }
                _isBusy = value;
                OnPropertyChanged();
            }
        }
    }
}
