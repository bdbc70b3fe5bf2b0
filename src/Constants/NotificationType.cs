/*
 * String constants for notification payloads: the field name that holds the notification type, a
 * background message id field name, and the known type values compared against it.
 */
namespace simaknext.Constants
{
    public class NotificationType
    {
        public const string Key = "notificationType";
        public const string BackgroundKey = "google.message_id";
        public const string Complaint = "complaint";
        public const string NewPembimbingMessage = "newPembimbingMessage";
        public const string ApprovalPerwalian = "approvalPerwalian";
        public const string Pengumuman = "pengumuman";
    }
}
