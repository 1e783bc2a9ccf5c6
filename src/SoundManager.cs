/*
 * Plays music, a looping room ambience and sound effects through four audio sources, loading each
 * clip with Resources.Load from Audio/Music or Audio/SFX. A new track requested during a fade-out
 * is queued. Update lowers the volume each frame, stops the track, then starts the queued one.
 * Update also counts loop restarts of the pensive tracks and switches among three variants.
 */
using System;
using UnityEngine;

	public class SoundManager : MonoBehaviour
	{
		private string musicPath = string.Empty;
		public AudioSource musicSource;
		public AudioSource roomLoopSource;
		public AudioSource sfxSource;
		public AudioSource sfxSourceTwo;

		string queuedMusicPath = string.Empty;
		bool queuedLoop = false;
		float queuedVolume = 0f;

		float fadeFactor = 0.01f;

		int musicPlayCount = 0;
		bool bCheckTime = true;

		bool bFadeMusicOut = false;

		bool bLayerMusic = true;

	#region Singleton
		private static SoundManager instance = null;
		public static SoundManager Instance { get { return instance; } }

		void Awake() 
		{
			// The last component to wake becomes the shared instance.
			instance = this;
		}
	#endregion

		public string MusicPath
		{
			get { return musicPath; }
		}

		void Start () 
		{
		
		}

		public void FadeMusicOut()
		{
			if (musicSource.isPlaying)
				bFadeMusicOut = true;
		}

		/// <summary>
		/// Clearing musicPath lets PlayMusic start the same track again; the SFX sources are left
		/// running.
		/// </summary>
		public void HardRestart()
		{
			musicPath = string.Empty;
			queuedMusicPath = string.Empty;
			queuedLoop = false;
			queuedVolume = 0f;
			bFadeMusicOut = false;
			musicSource.Stop();

			StopRoomLoop();
		}

		private void LoadMusic(string path, bool loop, float volume)
		{
			musicSource.clip = (AudioClip)Resources.Load(path);
			musicSource.loop = loop;
			musicSource.volume = volume;
		}

		public void PlayMusic(string path, bool loop = true, float volume = 0.4f)
		{
			// A request for the track already set is ignored, so repeated calls with the same path
			// do not restart it.
			if (musicPath != path)
			{
				if (musicSource.isPlaying && bFadeMusicOut == true)
				{
					// Only one track is held; a second request during the same fade replaces the
					// first.
					queuedMusicPath = path;
					queuedLoop = loop;
					queuedVolume = volume;
				}
				else
				{
					musicPath = path;
					string fullpath = "Audio/Music/" + path;

					LoadMusic(fullpath, loop, volume);
					musicSource.Play();
				}
			}
		}

		public void PlayRoomLoop(string roomName)
		{
			roomLoopSource.clip = (AudioClip) Resources.Load("Audio/Music/" + roomName + "RoomLoop");
			roomLoopSource.loop = true;
			roomLoopSource.Play();
		}

		public void PlaySFX(string path, float volume = 1f)
		{
			sfxSource.volume = volume;

			sfxSource.PlayOneShot((AudioClip)Resources.Load("Audio/SFX/" + path));
		}

		/// <summary>
		/// While the first SFX source is still playing, the sound is skipped entirely, not
		/// deferred.
		/// </summary>
		public void PlaySFXIfAvailable(string path, float volume = 1f)
		{
			if (!sfxSource.isPlaying)
			{
				sfxSource.volume = volume;

				sfxSource.PlayOneShot((AudioClip)Resources.Load("Audio/SFX/" + path));
			}
		}

		public void PlaySFXFromSecondSource(string path, float volume = 1f)
		{
			sfxSourceTwo.volume = volume;

			sfxSourceTwo.PlayOneShot((AudioClip)Resources.Load("Audio/SFX/" + path));
		}

		public void StopSFX()
		{
			sfxSource.Stop();
		}

		public void StopRoomLoop()
		{
			roomLoopSource.Stop();
		}

		/// <summary>
		/// Only reached with bFadeMusicOut false, so PlayMusic starts the track at once rather than
		/// queueing it again.
		/// </summary>
		private void PlayQueuedMusic()
		{
			PlayMusic(queuedMusicPath, queuedLoop, queuedVolume);

			queuedMusicPath = string.Empty;
			queuedLoop = false;
			queuedVolume = 0f;
		}

		public void MuteSound(bool mute)
		{
			musicSource.mute = mute;
			sfxSource.mute = mute;
			roomLoopSource.mute = mute;
			sfxSourceTwo.mute = mute;
		}

		void CheckPensiveMusicLoop()
		{
			if (musicSource.isPlaying && bLayerMusic && musicPath.Substring(0,3) == "Pen" && musicPath != "Pensive_8bit")
			{
				if (bCheckTime)
				{
					// The floored time is zero only during the first second after a start or loop
					// wrap. bCheckTime stops that second from being counted on every frame, and
					// the else branch turns it back on once time reaches one second.
					if (Math.Floor(musicSource.time) == 0)
					{
						musicPlayCount++;

						bCheckTime = false;

						// Trace: the count is 1 at the first start and 2 at the first wrap, which
						// switches to PensiveMusic_2; that track's own start is not counted
						// because bCheckTime is still false. Two wraps later, 4 switches to _3,
						// and six more wraps reach 10, which switches to _1 and resets the count
						// to 0.
						if (musicPlayCount == 2)
						{
							Debug.Log("Changed To Pensive_2");
                            PlayMusic("PensiveMusic_2");
						}
						else if (musicPlayCount == 4)
						{
							Debug.Log("Changed To Pensive_3");
                            PlayMusic("PensiveMusic_3");
						}
						else if (musicPlayCount == 10)
						{
							Debug.Log("Changed To Pensive_1");
                            PlayMusic("PensiveMusic_1");
							musicPlayCount = 0;
						}
					}
				}
				else
				{
					if (Math.Floor(musicSource.time) != 0 && !bCheckTime)
						bCheckTime = true;
				}
				
			}
		}

		// Update is called once per frame
		void Update () 
		{
			CheckPensiveMusicLoop();

			// Starts a queued track once a non-looping track has ended on its own.
			if (musicSource.loop == false && musicSource.isPlaying == false && queuedMusicPath != string.Empty && bFadeMusicOut == false)
			{
				PlayQueuedMusic();
			}

			if (bFadeMusicOut)
			{
				// Drops 0.01 per frame, so from the default 0.4 the fade takes about 40 frames.
				musicSource.volume -= fadeFactor;

				if (musicSource.volume <= 0f)
				{
					musicSource.Stop();

					musicSource.volume = 0.4f;
					bFadeMusicOut = false;

					if (queuedMusicPath != string.Empty)
						PlayQueuedMusic();
				}
			}
		}
	}
