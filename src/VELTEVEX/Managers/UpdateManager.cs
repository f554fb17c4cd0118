/*
 * Keeps the player's game progress moving in real time and saves it around app pauses. After Init,
 * a coroutine advances UserService progress every 0.2 seconds. When the app pauses,
 * OnApplicationPause stops that coroutine and commits the sign-out time. When the app returns, it
 * refreshes server events, restarts the coroutine and lets UserService catch up from the sign-out
 * time to now. Services are resolved from Melsatra.SC on first access, and a separate dictionary
 * holds at most one job per GameObject, which RunAllUpdateJob runs together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VELTEVEX.Services;
using UnityEngine;

namespace VELTEVEX.Managers
{
    public class UpdateManager : MonoBehaviour
    {
        private IUserService _UserService;

        public IUserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    // Resolved on first use and cached, so every later access returns the same
                    // instance.
                    _UserService = Melsatra.SC.Resolve<IUserService>();
                }
                return _UserService;
            }
        }

        private ServerEventService _serverEventService;

        private ServerEventService ServerEventService
        {
            get
            {
                if (_serverEventService == null)
                {
                    // TryResolve may leave the field null. The getter then retries on each access,
                    // and callers check for null before using it.
                    Melsatra.SC.TryResolve<ServerEventService>(out _serverEventService);
                }
                return _serverEventService;
            }
        }

        private VeltevexFacebookService _facebookService;

        private VeltevexFacebookService FacebookService
        {
            get
            {
                if (_facebookService == null)
                {
                    // Resolved the same way as ServerEventService; DoPauseApplication skips the
                    // Facebook save while this is null.
                    Melsatra.SC.TryResolve<VeltevexFacebookService>(out _facebookService);
                }
                return _facebookService;
            }
        }

        private bool _inited = false;
        /// <summary>
        /// Seconds between ticks. The same value is passed to UpdateGameProgress as the elapsed
        /// time of each tick.
        /// </summary>
        private float _timerInterval = 0.2f;
        private Coroutine _tickTimer = null;
        /// <summary>
        /// Set by Init. When true, the next DoResumeApplication skips the catch-up from the
        /// sign-out time and clears the flag.
        /// </summary>
        private bool _firstLaunch = false;

        void Start()
        {
            // Seeds the shared game clock with Unity's current time and a normal scale.
            Melsatra.GameTime.Time = Time.time;
            Melsatra.GameTime.TimeScale = 1f;
        }

        public void Init(bool firstLaunch)
        {
            // Computes game time from the saved data before _inited lets pause messages through.
            // DoResumeApplication(false) then starts the timer and, unless this is a first launch,
            // runs the catch-up with fromPause false.
            Melsatra.GameTime.Calculate(UserService.UserData.GameTime, UserService.UserData.SignOutTime, DateTime.Now);
            _inited = true;
            _firstLaunch = firstLaunch;
            DoResumeApplication(false);
        }

        public void InitTimer()
        {
            // The guard keeps a single ticking coroutine. KillTimer clears the handle so this can
            // start a new one after a pause.
            if (_tickTimer == null)
            {
                _tickTimer = StartCoroutine(TickTimer());
            }
        }

        private IEnumerator TickTimer()
        {
            while (true)
            {
                TickCallback();
                // The realtime wait ignores Time.timeScale, so ticks keep their pace when the game
                // is slowed or frozen.
                yield return new WaitForSecondsRealtime(_timerInterval);
            }
        }

        private void KillTimer()
        {
            if (_tickTimer != null)
            {
                StopCoroutine(_tickTimer);
                _tickTimer = null;
            }
        }

        public void TickCallback()
        {
            // Advances progress by the fixed interval rather than the measured time between ticks;
            // for example, five ticks count as 1.0 second.
            UserService.UpdateGameProgress(_timerInterval);
        }

        public void OnApplicationPause(bool pause)
        {
            // Pause messages that arrive before Init are ignored, so nothing is saved or resumed
            // before then.
            if (!_inited)
            {
                return;
            }

            if (pause)
            {
                Debug.Log("pause game");
                DoPauseApplication();
            }
            else
            {
                Debug.Log("resume game");

                if (ServerEventService != null)
                {
                    ServerEventService.RefreshFromServer();
                }

                DoResumeApplication();
            }
        }

        private void DoResumeApplication(bool fromPause = true)
        {
            InitTimer();

            if (_firstLaunch)
            {
                _firstLaunch = false;
            }
            else
            {
                // Catches up progress for the span between the saved sign-out time and now;
                // fromPause is false only when this is reached from Init.
                UserService.ResumeUpdateGameTime(UserService.UserData.SignOutTime, DateTime.Now, fromPause);
            }

            // Recomputed after the catch-up so the clock reflects any change the catch-up made to
            // GameTime or SignOutTime.
            Melsatra.GameTime.Calculate(UserService.UserData.GameTime, UserService.UserData.SignOutTime, DateTime.Now);
        }

        private void DoPauseApplication()
        {
            // The timer stops first so no tick updates progress after the sign-out time is
            // recorded.
            KillTimer();
            UserService.UpdateSignOutTime();
            UserService.CommitUnitOfWork();
            UserService.CommitDatabase();

            if (FacebookService != null)
            {
                // The save reports back through a callback that only logs the result; pausing does
                // not wait for it.
                FacebookService.SaveData((bool success) =>
                {
                    Debug.Log("save facebook in pause game success:" + success);
                });
            }
        }

        public void QuitGame()
        {
            // Same save sequence as a pause, but without the Facebook save and without any
            // restart.
            KillTimer();
            UserService.UpdateSignOutTime();
            UserService.CommitUnitOfWork();
            UserService.CommitDatabase();
        }

        public delegate void Job();

        /// <summary>
        /// Guards the dictionary for AddUpdateJob, ClearUpdateJob and RunAllUpdateJob.
        /// </summary>
        private object _updateJobLock = new object();
        /// <summary>
        /// Keyed by GameObject instance ID. A cleared entry stays in the dictionary with a null job
        /// instead of being removed.
        /// </summary>
        private Dictionary<int, Job> _updateJobDict = new Dictionary<int, Job>();
        public void AddUpdateJob(GameObject gameObject, Job job)
        {
            lock(_updateJobLock)
            {
                // Adding for a GameObject that already has an entry replaces its job, so each
                // object has at most one job.
                if (!_updateJobDict.ContainsKey(gameObject.GetInstanceID()))
                {
                    _updateJobDict.Add(gameObject.GetInstanceID(), job);
                }
                else
                {
                    _updateJobDict[gameObject.GetInstanceID()] = job;
                }
            }
            
        }

        public void ClearUpdateJob(GameObject gameObject)
        {
            lock (_updateJobLock)
            {
                if (_updateJobDict.ContainsKey(gameObject.GetInstanceID()))
                {
                    // Setting null keeps the key. RunAllUpdateJob skips the entry until
                    // AddUpdateJob sets a new job for it.
                    _updateJobDict[gameObject.GetInstanceID()] = null;
                }
            }
        }

        public void RunAllUpdateJob()
        {
            lock (_updateJobLock)
            {
                // Runs under the lock over a copy of the keys, so a job that calls AddUpdateJob or
                // ClearUpdateJob on this manager (the lock re-enters on the same thread) does not
                // break the enumeration; a job cleared during the pass does not run.
                foreach (var key in new List<int>(_updateJobDict.Keys))
                {
                    var job = _updateJobDict[key];
                    if (job != null)
                    {
                        job();
                    }
                }
            }
        }
    }
}
