/*
 * Assignments and quizzes from the e-learning side share a base class that derives a status icon
 * and colour from IsSelesai.
 */
using System;
using simaknext.Constants;
using Xamarin.Forms;

namespace simaknext.Models
{
    public abstract class CourseItem
    {
        public string NamaMk { get; set; }
        public string MoodleUrl { get; set; }
        public DateTime Deadline { get; set; }
        public bool IsSelesai { get; set; }

        public string IconStatus => IsSelesai ? "ion-checkmark-circled" : "ion-alert-circled";
        public Color WarnaIconStatus => Color.FromHex(IsSelesai ? Warna.Success : Warna.Warning);
        /// <summary>
        /// The same status colour at a fifth of its alpha, used as a pale background.
        /// </summary>
        public Color WarnaBackgroundHome => WarnaIconStatus.MultiplyAlpha(0.2);
    }

    public class CourseAssignment : CourseItem
    {
        public string NamaTugas { get; set; }

        /// <summary>
        /// Only the time of Deadline is shown, as 24-hour HH:mm.
        /// </summary>
        public string JamDeadline => Deadline.ToString("HH:mm");
    }

    public class CourseQuiz : CourseItem
    {
        public string NamaQuiz { get; set; }

        public string FormatJamToday => Deadline.ToString("HH:mm");
    }
}
