/*
 * Player record for one map: wave record, completion count, Rewarded and Played flags, and the Map
 * object. All of these are plain auto-properties, so changes to them raise no notification through
 * the declared PropertyChanged event.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserMap : INotifyPropertyChanged
    {
        public UserMap()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int MapId { get; set; }
        
        public int WaveRecord { get; set; }
        public int CompleteCount { get; set; }
        public bool Rewarded {get; set; }
        public bool Played {get; set; }
        public Map Map {get; set; }
    }
}
