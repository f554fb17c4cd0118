/*
 * Wraps AudioController calls behind game-facing methods for the "Music" and "Sound" category
 * volumes, music tracks, and one-shot effects picked by fixed audio IDs. Init loads the saved
 * volumes from PlayerPrefs into those categories. The volume properties keep no copy and read
 * AudioController on each access. Pause and Resume share two fields, so Resume only restores the
 * right volumes after a Pause. The two tower methods map a UserTower's TowerId to one of the
 * common shoot effects and fall back to the orb sound for IDs they do not list.
 */
using UnityEngine;
using VELTEVEX.Business;

namespace VELTEVEX.Managers
{
    public class SoundManager : MonoBehaviour, System.IDisposable
    {
        /// <summary>
        /// Last ID given to PlayMusic, which ResumeMusic replays; it stays null until PlayMusic has
        /// run.
        /// </summary>
        private string _currentMusic;
        /// <summary>
        /// Category volumes that Pause saves and Resume writes back; both start at 0, so a Resume
        /// with no earlier Pause sets both categories to 0.
        /// </summary>
        private float _orgMusicVolume;
        private float _orgSFXVolume;

        public SoundManager()
        {}

        public void Init()
        {
            // A missing key yields 1, so a first run starts both categories at full volume once
            // the setters below push the values to AudioController.
            var musicVolume = PlayerPrefs.GetFloat("music_volume", 1);
            var soundVolume = PlayerPrefs.GetFloat("sound_volume", 1);
            MusicVolume = musicVolume;
            SoundVolume = soundVolume;
        }

        public void PlayMusicPlaylist()
        {
            AudioController.PlayMusicPlaylist(null);
        }

        public void PlayMusic(string audioID)
        {
            _currentMusic = audioID;
            AudioController.PlayMusic(audioID, 1f, 0f, 0f);
        }

        public void ResumeMusic()
        {
            // Replays the track stored by the last PlayMusic call, with the same arguments
            // PlayMusic uses.
            AudioController.PlayMusic(_currentMusic, 1f, 0f, 0f);
        }

        public void StopMusic()
        {
            AudioController.StopMusic();
        }

        public void Play(string audioID)
        {
            AudioController.Play(audioID);
        }

        public void Stop(string audioID)
        {
            AudioController.Stop(audioID);
        }

        public bool IsPlaying(string audioID)
        {
            return AudioController.IsPlaying(audioID);
        }

        public float SoundVolume
        {
            get
            {
                // Reads the live category volume, so a change made elsewhere through
                // AudioController also shows here.
                return AudioController.GetCategoryVolume("Sound");
            }
            set
            {
                AudioController.SetCategoryVolume("Sound", value);
            }
        }

        public float MusicVolume
        {
            get
            {
                return AudioController.GetCategoryVolume("Music");
            }
            set
            {
                AudioController.SetCategoryVolume("Music", value);
            }
        }

        public void Pause()
        {
            // Saves the current volumes before lowering both categories to 0.01. A second Pause in
            // a row would save 0.01, so the next Resume would restore 0.01.
            _orgMusicVolume = MusicVolume;
            _orgSFXVolume = SoundVolume;
            MusicVolume = 0.01f;
            SoundVolume = 0.01f;
        }

        public void Resume()
        {
            MusicVolume = _orgMusicVolume;
            SoundVolume = _orgSFXVolume;
        }

        public void PlayButtonGeneral()
        {
            Play("sfx_button_general");
        }

        public void PlayButtonUpgrade()
        {
            Play("sfx_button_upgrade");
        }

        public void PlayButtonClose()
        {
            Play("sfx_close_panel");
        }

        public void PlayOpenTowerGachaPanel()
        {
            Play("sfx_enter_portal");
        }

        public void PlaySkillCast()
        {
            Play("sfx_skill_cast");
        }

        public void PlayTowerAttackSound(UserTower userTower)
        {
            // Several IDs share one effect. For example, TowerId 22 plays the rock shot, 23 or 24
            // plays the spark, and any ID not listed, such as 1, falls to the default orb shot.
            switch (userTower.TowerId)
            {
                case 13:
                case 16:
                    PlayShootFireball();
                    break;
                case 5:
                case 21:
                case 25:
                    PlayShootSmash();
                    break;
                case 8:
                case 17:
                    PlayShootIce();
                    break;
                case 6:
                case 9:
                case 12:
                case 15:
                case 26:
                    PlayShootSmash();
                    break;
                case 22:
                    PlayShootRock();
                    break;
                case 23:
                case 24:
                    PlayShootSpark();
                    break;
                case 28:
                    PlayShootGem();
                    break;
                default:
                    PlayShootOrb();
                    break;
            }
        }

        public void PlayTowerSkillSound(UserTower userTower)
        {
            // This mapping is separate from the attack one, so a tower can sound different on
            // attack and on skill. TowerId 8 attacks with ice but plays the laser on skill, and 23
            // sparks on attack but plays lightning on skill. Unlisted IDs again fall back to the
            // orb shot.
            switch (userTower.TowerId)
            {
                case 8:
                case 13:
                    PlayShootLaser();
                    break;
                case 5:
                case 25:
                    PlayShootBite();
                    break;
                case 6:
                case 12:
                    PlayShootSmash();
                    break;
                case 7:
                    PlayShootDeathBall();
                    break;
                case 9:
                case 26:
                case 28:
                    PlayShootStomp();
                    break;
                case 16:
                    PlayShootFireball();
                    break;
                case 15:
                case 17:
                    PlayShootIce();
                    break;
                case 22:
                    PlayShootRock();
                    break;
                case 23:
                case 24:
                    PlayShootLightning();
                    break;
                case 27:
                    PlayShootOrbImpact();
                    break;
                default:
                    PlayShootOrb();
                    break;
            }
        }

        #region SFX Common
        /// <summary>
        /// Each method in this region plays one fixed audio ID through Play; the tower mappings
        /// above call these methods.
        /// </summary>
        public void PlayShootFireball()
        {
            Play("sfx_shoot_fireball");
        }

        public void PlayShootIce()
        {
            Play("sfx_shoot_ice");
        }

        public void PlayShootDeathBall()
        {
            Play("sfx_shoot_death_ball");
        }

        public void PlayShootBite()
        {
            Play("sfx_shoot_bite");
        }

        public void PlayShootSmash()
        {
            Play("sfx_shoot_smash");
        }

        public void PlayShootRock()
        {
            Play("sfx_shoot_rock");
        }

        public void PlayShootRockImpact()
        {
            Play("sfx_shoot_rock_impact");
        }

        public void PlayShootOrb()
        {
            Play("sfx_shoot_orb");
        }

        public void PlayShootOrbImpact()
        {
            Play("sfx_shoot_orb_impact");
        }

        public void PlayShootLaser()
        {
            Play("sfx_shoot_laser");
        }

        public void PlayShootStomp()
        {
            Play("sfx_shoot_stomp");
        }

        public void PlayShootSpark()
        {
            Play("sfx_shoot_spark");
        }

        public void PlayShootLightning()
        {
            Play("sfx_shoot_lightning");
        }

        public void PlayShootGem()
        {
            Play("sfx_shoot_gem");
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {

            }
        }
    }
}
