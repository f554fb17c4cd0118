/*
 * Row mapping for schedule_notification, holding a text in English, traditional Chinese and
 * simplified Chinese only.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("schedule_notification")]
    public class ScheduleNotification : IDataAccessObject
    {
        /// <summary>
        /// Unlike enemy_text and other_text, there are no French, Brazilian Portuguese, Japanese or
        /// Korean columns.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("schedule_notification_id")]
        public int ScheduleNotificationId { get; set; }
        
        [Column("text_en")]
        public string TextEN { get; set; }
        
        [Column("text_zhtw")]
        public string TextZHTW { get; set; }
        
        [Column("text_zhcn")]
        public string TextZHCN { get; set; }
    }
}
