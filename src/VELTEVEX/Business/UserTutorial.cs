/*
 * Tracks one tutorial's progress: its name, a second tutorial name and an ActionType string.
 * ActionType raises PropertyChanged only when it changes. The three constants alias the
 * TutorialActionType values, so callers can compare ActionType with UserTutorial.Started and
 * similar.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserTutorial : INotifyPropertyChanged
    {
        // Constants
        public const string None = TutorialActionType.None;
        public const string Started = TutorialActionType.Started;
        public const string Finished = TutorialActionType.Finished;

        // Fields
        string _ActionType;

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        // Properties
        public int UserTutorialId { get; set; }
        public string TutorialName { get; set; } // ** CAN NOT CHANGE ** //
        public string RequireTutorialName { get; set; }

        public string ActionType
        {
            get { return _ActionType; }
            set
            {
                // String equality compares by value, so assigning an equal string raises no event.
                if (_ActionType == value) return;

                _ActionType = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "ActionType", PropertyChanged);
            }
        }

        /// <summary>
        /// Plain flag with no change notification.
        /// </summary>
        public bool Recorded { get; set; }
    }
}
