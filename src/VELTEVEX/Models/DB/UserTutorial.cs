/*
 * Records tutorials by name, each with the name of a tutorial it requires, an action type and a
 * recorded flag; the names are plain strings with no index or link to another table.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_tutorial")]
    public class UserTutorial : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_tutorial_id")]
        public int UserTutorialId { get; set; }

        [Column("tutorial_name")]
        public string TutorialName { get; set; }

        [Column("require_tutorial_name")]
        public string RequireTutorialName { get; set; }

        [Column("action_type")]
        public string ActionType { get; set; }

        [Column("recorded")]
        public bool Recorded { get; set; }
    }
}
