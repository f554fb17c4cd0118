/*
 * Text row for a scheduled notification. It has only English and the two Chinese columns, unlike
 * the seven-language text records.
 */
namespace VELTEVEX.Business
{
    public class ScheduleNotification
    {
        public ScheduleNotification()
        {
        }

        public int ScheduleNotificationId { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
    }

}
