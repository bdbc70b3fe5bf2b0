using System;
using PropertyChanged;
using simaknext.Constants;
using Xamarin.Forms;

namespace simaknext.Models
{
    // Fody raises the change of the derived colours when Selected changes, because their
    // getters read it.
    [AddINotifyPropertyChangedInterface]
    public class ButtonTanggalDashboard
    {
        public DateTime Tanggal { get; set; }
        public bool Selected { get; set; }

        public string DayName => TanggalConstant.HariFromNomor((int)Tanggal.DayOfWeek).Substring(0, 3);
        public string DayNumber => Tanggal.Day.ToString();
        public Color TextColor => Selected ? Color.White : Color.Default;
        public Color BackgroundColor => Selected ? Color.FromHex(Warna.Success) : Color.Transparent;
    }
}
