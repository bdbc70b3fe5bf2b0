/*
 * Day and month number constants and helpers that turn day numbers, zero-based month indexes and
 * nullable dates into Indonesian date text. The two formatting methods build on HariFromNomor and
 * BulanFromNomor, and subtract one from the month themselves.
 */
using System;

namespace simaknext.Constants
{
    public static class TanggalConstant
    {
        /// <summary>
        /// These run from Senin as 1 to Minggu as 7, unlike DayOfWeek, where Sunday is 0.
        /// </summary>
        public const int Senin = 1;
        public const int Selasa = 2;
        public const int Rabu = 3;
        public const int Kamis = 4;
        public const int Jumat = 5;
        public const int Sabtu = 6;
        public const int Minggu = 7;

        /// <summary>
        /// Months are one-based here, but BulanFromNomor expects a zero-based index, so subtract
        /// one before passing one of these.
        /// </summary>
        public const int Januari = 1;
        public const int Februari = 2;
        public const int Maret = 3;
        public const int April = 4;
        public const int Mei = 5;
        public const int Juni = 6;
        public const int Juli = 7;
        public const int Agustus = 8;
        public const int September = 9;
        public const int Oktober = 10;
        public const int November = 11;
        public const int Desember = 12;

        public static string HariFromNomor(int nomorHari)
        {
            // Minggu sits at both index 0 and index 7, so both DayOfWeek numbering (Sunday 0) and
            // the constants above (Minggu 7) resolve to it. Numbers 8 and above return an empty
            // string.
            var daftarHari = new[] { "Minggu", "Senin", "Selasa", "Rabu", "Kamis", "Jum'at", "Sabtu", "Minggu" };
            if (nomorHari < daftarHari.Length)
            {
                return daftarHari[nomorHari];
            }

            return "";
        }

        public static string BulanFromNomor(int NomorBulan)
        {
            var daftarBulan = new[] { "Januari", "Februari", "Maret", "April", "Mei", "Juni", "Juli", "Agustus", "September", "Oktober", "November", "Desember" };
            // Index 0 gives Januari and 11 gives Desember; 12 or more returns an empty string.
            if (NomorBulan < daftarBulan.Length)
            {
                return daftarBulan[NomorBulan];
            }

            return "";
        }

        public static string ToSimpleDateFormat(DateTime? date)
        {
            // The date must have a value, because .Value on a null Nullable throws
            // InvalidOperationException. For example, day 5 of month 3 becomes "5 Maret" followed
            // by the year, since month 3 maps to index 2.
            return string.Format($"{date.Value.Day} {BulanFromNomor(date.Value.Month - 1)} {date.Value.Year}");
        }

        public static string ToSimpleDateFormatWithDayName(DateTime? date)
        {
            // DayOfWeek casts to 0 for Sunday through 6 for Saturday, which lines up with the
            // array, so a Friday (5) renders as "Jum'at, " before the day, month and year.
            return string.Format($"{HariFromNomor((int)date.Value.DayOfWeek)}, {date.Value.Day} {BulanFromNomor(date.Value.Month - 1)} {date.Value.Year}");
        }
    }
}
