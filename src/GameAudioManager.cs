/*
 * Plays and fades every sound through AudioSources found as children of the manager, keyed by
 * child name, with one source serving as the looping background track. Awake builds the
 * name-to-source table. OnEnable then reads two on/off settings from PlayerPrefs, and their
 * setters mute either the background track or every other source and save the choice; Start
 * exposes both settings as data-bound commands. Play and stop calls look up a name and use the
 * first source under it, except the multiple-audio pair, which pools extra copies tagged with an
 * owner. Volume ramps run as coroutines on real time, and pendingBgm lets FadeBgm run only one
 * background change at a time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Gravity.DataBinding;
using System.IO;
using Debug = UnityEngine.Debug;
using System.Text;

/// <summary>
/// Registered with BindingManager as a binding source named "GameAudioManager", so SoundSwitch and
/// EffectSwitch changes reach bound views through SetProperty.
/// </summary>
public class GameAudioManager : BindableMonoBehaviour
{
	/// <summary>
	/// One playable voice. audioName is the dictionary key it sits under and equals the child's
	/// GameObject name, so comparing against loopBgm.name matches whole keys.
	/// </summary>
	[Serializable]
	public class MultipleAudioUnit
	{
		public string audioName;
		public AudioSource audio;
		/// <summary>
		/// Set by PlayMultipleAudio and matched by reference in StopMultipleAudio; units made in
		/// Awake start with null here.
		/// </summary>
		internal object owner;
	}

	/// <summary>
	/// Read only by OutputAudioEnum; as relative paths they are resolved against the process
	/// working directory.
	/// </summary>
	private const string commonPath = "Assets/Audio/Common";
	private const string inGamePath = "Assets/Audio/InGameAudio";
	private const string mainMenuPath = "Assets/Audio/MainMenuAudio";

	/// <summary>
	/// Each key serves twice: as the PlayerPrefs key and as the property name passed to
	/// SetProperty.
	/// </summary>
	public const string SoundSwitchString = "SoundSwitch";
	public const string EffectSwitchString = "EffectSwitch";

	/// <summary>
	/// Used by FadeOutBgm as its fade-out length in seconds.
	/// </summary>
	public static float bgmFadeInTime = 2;
	/// <summary>
	/// Filled by StoreBgmState; being static, the value outlives this component.
	/// </summary>
	public static float bgmPlayTime;
	public static string previousBgm;

	public GameObject baseAudioPrefab;
	/// <summary>
	/// Cap on pooled sources per name in PlayMultipleAudio, counting the original child.
	/// </summary>
	public int maxAudioCount = 10;
	/// <summary>
	/// Target volume for every fade-in ramp, and the level XOut leaves a stopped source at.
	/// </summary>
	public float maxSfxVolume;

	public AudioSource loopBgm;

	public bool enableMultipleAudio;
	public AudioUsage currentUsage;

	/// <summary>
	/// True when effects are off. It is set only by SetEffectSwitch and checked by most play
	/// methods to drop requests, so it does not follow SoundSwitch.
	/// </summary>
	bool isSoundMute;

	/// <summary>
	/// Filled in Awake, so any method that reads it must run after Awake.
	/// </summary>
	Dictionary<string, List<MultipleAudioUnit>> mutipleAudioDictionary = null;

	/// <summary>
	/// Non-null while a background fade started by FadeBgm is running; FadeBgm refuses new requests
	/// until the fade's end callback clears it.
	/// </summary>
	AudioSource pendingBgm;

	// Properties
	public bool SoundSwitch
	{
		get
		{
			return soundSwitch;
		}
		// Order here: SetProperty records the value and notifies bindings, then the mute is
		// applied, then the value is saved at once.
		set
		{
			SetProperty(ref soundSwitch, value, SoundSwitchString);
			SetSoundSwitch(value);
			PlayerPrefsSetBool(SoundSwitchString, value);
		}
	}
	bool soundSwitch;

	public bool EffectSwitch
	{
		get
		{
			return effectSwitch;
		}
		set
		{
			SetProperty(ref effectSwitch, value, EffectSwitchString);
			SetEffectSwitch(value);
			PlayerPrefsSetBool(EffectSwitchString, value);
		}
	}
	bool effectSwitch;

	// Commands
	public ICommand SoundSwitchCommand { get; private set; }
	public ICommand EffectSwitchCommand { get; private set; }

	static GameAudioManager instance;
	/// <summary>
	/// Finds the manager when the cached reference is missing or destroyed, since Unity's bool test
	/// treats a destroyed object as false. OnDisable clears the cache, so the next call searches
	/// again.
	/// </summary>
	public static GameAudioManager Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType(typeof(GameAudioManager)) as GameAudioManager;
			}

			return instance;
		}
	}

	/// <summary>
	/// Each direct child becomes one unit under its own name. Every child must carry an
	/// AudioSource, because unit.audio is used at once.
	/// </summary>
	void Awake()
	{
		mutipleAudioDictionary = new Dictionary<string, List<MultipleAudioUnit>>();

		foreach (Transform child in transform)
		{
			var unit = new MultipleAudioUnit()
			{
				audioName = child.name,
				audio = child.GetComponent<AudioSource>(),
			};
			unit.audio.playOnAwake = false;

			// A second child with a name already seen is skipped, so each list starts with exactly
			// one source.
			if (!mutipleAudioDictionary.ContainsKey(unit.audioName))
			{
				mutipleAudioDictionary.Add(unit.audioName, new List<MultipleAudioUnit>() { unit });
			}
		}

		AudioListener.pause = false;

		instance = this;
	}

	/// <summary>
	/// Runs after Awake, which InitSetting needs, because SetEffectSwitch walks the dictionary that
	/// Awake built.
	/// </summary>
	void OnEnable()
	{
		// Make sure the default music is playing
		if (loopBgm != null && !loopBgm.isPlaying)
		{
			loopBgm.Play();
		}
		// Assigning through the properties reapplies the saved switches, saves them back and
		// notifies bindings.
		InitSetting();
	}

	void Start()
	{
		SoundSwitchCommand = new RelayCommand(SwitchSoundAction);
		EffectSwitchCommand = new RelayCommand(SwitchEffectAction);
		BindingManager.Instance.AddSource(this, "GameAudioManager");
	}

	void OnDisable()
	{
		instance = null;
		pendingBgm = null;
	}

	void OnDestroy()
	{
		BindingManager.Instance.RemoveSource(this);
	}

	void SwitchSoundAction()
	{
		SoundSwitch = !SoundSwitch;
	}

	void SwitchEffectAction()
	{
		EffectSwitch = !EffectSwitch;
	}

	void ResumeAudioPlay()
	{
		if (loopBgm != null && UpdateSoundSetting() == false)
		{
			loopBgm.UnPause();
		}
	}

	void InitSetting()
	{
		SoundSwitch = PlayerPrefsGetBool(SoundSwitchString);
		EffectSwitch = PlayerPrefsGetBool(EffectSwitchString);
	}

	/// <summary>
	/// Refreshes the background track's mute from the saved sound switch and returns that mute;
	/// with no background track it returns false.
	/// </summary>
	bool UpdateSoundSetting()
	{
		if (loopBgm != null)
		{
			loopBgm.mute = !PlayerPrefsGetBool(SoundSwitchString);
		}

		if (!loopBgm)
		{
			return false;
		}

		return loopBgm.mute;
	}

	void PlayerPrefsSetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	bool PlayerPrefsGetBool(string name)
	{
		if (PlayerPrefs.HasKey(name))
		{
			return PlayerPrefs.GetInt(name) != 0;
		}
		// A key that was never saved reads as true, so both switches default to on.
		return true;
	}


	/// <summary>
	/// Crossfades a1 out and a2 in on real time, so Time.timeScale does not slow it. For example,
	/// with a1 at 0.8, a2 at 0, maxSfxVolume 0.6 and duration 2, after one second a1 is 0.8 - 0.4 =
	/// 0.4 and a2 is 0.3. Both volumes are clamped to a1's starting volume.
	/// </summary>
	IEnumerator XFade(float duration, AudioSource a1, AudioSource a2, Action runOnEndFunction)
	{
		float originalVolume = a1.volume;
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + duration;

		if (!a2.isPlaying)
		{
			a2.Play();
		}

		float a1StartVolume = a1.volume;
		float a2StartVolume = a2.volume;
		float a1Volume = 0f;
		float a2Volume = 0f;
		float startMaxMusicVolume = maxSfxVolume;
		float mute = 1f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			// Restarts the window whenever the remaining time exceeds a full duration, which would
			// otherwise make percentDone negative.
			if ((endTime - Time.realtimeSinceStartup) > duration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + duration;
			}

			float percentDone = (Time.realtimeSinceStartup - startTime) / duration;
			a1Volume = percentDone * a1StartVolume;
			a2Volume = percentDone * (startMaxMusicVolume - a2StartVolume);

			// Each volume is kept between 0 and originalVolume.
			a1.volume = Mathf.Clamp((a1StartVolume - a1Volume) * mute, 0, originalVolume);
			a2.volume = Mathf.Clamp((a2Volume + a2StartVolume) * mute, 0, originalVolume);
			yield return null;
		}

		// After the loop a1 is silenced, stopped and rewound, while a2 keeps the volume of the
		// last frame. With a duration of zero the loop never runs, so a2 keeps its starting
		// volume.
		a1.volume = 0;
		a1.Stop();
		a1.timeSamples = 0;

		if (runOnEndFunction != null)
		{
			runOnEndFunction();
		}

	}

	/// <summary>
	/// Fades a1 from its current volume to zero, then stops and rewinds it, leaving its volume at
	/// maxSfxVolume so a later plain Play is heard at that level.
	/// </summary>
	IEnumerator XOut(float duration, AudioSource a1, Action runOnEndFunction)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + duration;

		float maxVolume = a1.volume;
		float a1Volume = 0f;
		float mute = 1f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			if ((endTime - Time.realtimeSinceStartup) > duration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + duration;
			}

			a1Volume = ((Time.realtimeSinceStartup - startTime) / duration) * maxVolume;
			a1.volume = Mathf.Clamp01((maxVolume - a1Volume) * mute);
			yield return null;
		}

		a1.volume = maxSfxVolume;
		a1.Stop();
		a1.timeSamples = 0;

		if (runOnEndFunction != null)
		{
			runOnEndFunction();
		}
	}

	/// <summary>
	/// Starts a1 at zero, plays it if idle and ramps it linearly to maxSfxVolume; with 0.6 and
	/// duration 2, the volume is 0.3 at one second. The last line snaps to the target, since the
	/// final frame falls short of it.
	/// </summary>
	IEnumerator XIn(float duration, AudioSource a1, Action runOnEndFunction)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + duration;

		float a1StartVolume = 0;
		float startMaxMusicVolume = maxSfxVolume;
		float mute = 1f;
		a1.volume = a1StartVolume;

		if (!a1.isPlaying)
		{
			a1.Play();
		}

		float volume = 0f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			if ((endTime - Time.realtimeSinceStartup) > duration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + duration;
			}

			volume = ((Time.realtimeSinceStartup - startTime) / duration) * (startMaxMusicVolume - a1StartVolume);
			a1.volume = Mathf.Clamp01((volume + a1StartVolume) * mute);
			yield return null;
		}
		a1.volume = startMaxMusicVolume;




		if (runOnEndFunction != null)
		{
			runOnEndFunction();
		}
	}

	/// <summary>
	/// Fades in, holds for waitTime, then fades out, stops and rewinds. The hold uses
	/// WaitForSeconds, which follows Time.timeScale, while both ramps use real time.
	/// </summary>
	IEnumerator XInOut(float inDuration, float outDuration, float waitTime, AudioSource a1)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + inDuration;

		float a1StartVolume = 0;
		float startMaxMusicVolume = maxSfxVolume;
		float mute = 1f;
		a1.volume = a1StartVolume;


		if (!a1.isPlaying)
		{
			a1.Play();
		}

		float a1Volume = 0f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			if ((endTime - Time.realtimeSinceStartup) > inDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + inDuration;
			}

			a1Volume = ((Time.realtimeSinceStartup - startTime) / inDuration) * (startMaxMusicVolume - a1StartVolume);
			a1.volume = Mathf.Clamp01((a1Volume + a1StartVolume) * mute);
			yield return null;
		}
		a1.volume = startMaxMusicVolume;

		// 여기서 x초동안 딜레이 해주면됨.
		yield return new WaitForSeconds(waitTime);


		// 특정 시간 후에 Out으로 변경
		startTime = Time.realtimeSinceStartup;
		endTime = startTime + outDuration;

		float maxVolume = a1.volume;
		a1Volume = 0f;
		mute = 1f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			if ((endTime - Time.realtimeSinceStartup) > outDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + outDuration;
			}

			a1Volume = ((Time.realtimeSinceStartup - startTime) / outDuration) * maxVolume;
			a1.volume = Mathf.Clamp01((maxVolume - a1Volume) * mute);

			yield return null;
		}

		a1.volume = 0;
		a1.Stop();
		a1.timeSamples = 0;
	}

	// FadeOut -> Wait -> FadeIn
	IEnumerator XFadeOutIn(float inDuration, float outDuration, float waitTime, float minVolume, AudioSource a1)
	{
		// Lowers a1 from its current volume toward minVolume, waits, then raises it to
		// maxSfxVolume without ever stopping it.
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + outDuration;

		float maxVolume = a1.volume;
		float a1Volume = 0f;
		float mute = 1f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			if ((endTime - Time.realtimeSinceStartup) > outDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + outDuration;
			}

			a1Volume = ((Time.realtimeSinceStartup - startTime) / outDuration) * maxVolume;
			// The lower clamp holds the volume at minVolume or above; with a start of 1 and
			// minVolume 0.2, the ramp reads 0.5 halfway and stays at 0.2 from 80% on.
			a1.volume = Mathf.Clamp((maxVolume - a1Volume) * mute, minVolume, 1f);

			yield return null;
		}

		a1.volume = minVolume;

		// 여기서 x초동안 딜레이 해주면됨.
		yield return new WaitForSeconds(waitTime);

		// In
		startTime = Time.realtimeSinceStartup;
		endTime = startTime + inDuration;

		// The in ramp spans only the gap above minVolume: with 0.2 and maxSfxVolume 0.8, it reads
		// 0.5 halfway.
		float a1StartVolume = minVolume;
		float startMaxMusicVolume = maxSfxVolume;
		mute = 1f;
		a1.volume = a1StartVolume;


		if (!a1.isPlaying)
		{
			a1.Play();
		}

		float volume = 0f;

		while (Time.realtimeSinceStartup < endTime)
		{
			mute = 1f;
			if ((endTime - Time.realtimeSinceStartup) > inDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + inDuration;
			}

			volume = ((Time.realtimeSinceStartup - startTime) / inDuration) * (startMaxMusicVolume - a1StartVolume);
			if (a1 != null) a1.volume = Mathf.Clamp01((volume + a1StartVolume) * mute);
			yield return null;
		}

		if (a1 != null) a1.volume = startMaxMusicVolume;
	}


	/// <summary>
	/// Collects .mp3 and .wav files from the three folders, each list sorted by path. It then
	/// writes a class AudioName with one string constant per file, tagged with an AudioName
	/// attribute naming that folder's AudioUsage.
	/// </summary>
	static void OutputAudioEnum(StringBuilder sb)
	{
		Dictionary<AudioUsage, List<string>> audios = new Dictionary<AudioUsage, List<string>>();

		string[] types = new string[] { "*.mp3", "*.wav" };

		var audioFileNames = new List<string>();
		foreach (string ext in types)
		{
			string[] files = Directory.GetFiles(commonPath, ext);
			audioFileNames.AddRange(files);
		}
		audioFileNames.Sort();
		audios.Add(AudioUsage.Common, audioFileNames);

		var audioFileNames2 = new List<string>();
		foreach (string ext in types)
		{
			string[] files = Directory.GetFiles(inGamePath, ext);
			audioFileNames2.AddRange(files);
		}
		audioFileNames2.Sort();
		audios.Add(AudioUsage.InGameAudio, audioFileNames2);

		var audioFileNames3 = new List<string>();
		foreach (string ext in types)
		{
			string[] files = Directory.GetFiles(mainMenuPath, ext);
			audioFileNames3.AddRange(files);
		}
		audioFileNames3.Sort();
		audios.Add(AudioUsage.MainMenuAudio, audioFileNames3);

		sb.AppendLine("//Auto-generated code ");
		sb.AppendLine();
		sb.AppendLine("public class AudioName");
		sb.AppendLine("{");

		foreach (var audio in audios)
		{
			var audioList = audio.Value;

			for (int i = 0, count = audioList.Count; i < count; i++)
			{
				var fileName = Path.GetFileNameWithoutExtension(audioList[i]);
				// The identifier upper-cases the first letter while the value keeps the file name
				// as it is; a file named click gives Click = "click".
				var name = fileName.Substring(0, 1).ToUpper() + fileName.Substring(1);

				sb.AppendLine(string.Format("\t[AudioName(AudioUsage.{0})]", audio.Key.ToString()));
				sb.AppendLine(string.Format("\tpublic const string {0} = \"{1}\";", name, fileName));
			}
		}

		sb.AppendLine("}");
	}

	public static string OutputAudioEnum()
	{
		var sb = new StringBuilder();
		OutputAudioEnum(sb);
		return sb.ToString();
	}

	/// <summary>
	/// Needs loopBgm and its clip to be set; records the clip name and the playback position in
	/// seconds.
	/// </summary>
	public void StoreBgmState()
	{
		previousBgm = loopBgm.clip.name;
		bgmPlayTime = loopBgm.time;
	}

	/// <summary>
	/// With no track yet, this fades dest's source in; when the current track's name already equals
	/// dest it does nothing; otherwise it crossfades, and loopBgm changes only in the end callback.
	/// </summary>
	public void FadeBgm(float duration, string dest)
	{
		// A null dest or a fade still in progress makes the call a no-op.
		if (dest == null || pendingBgm)
		{
			return;
		}
		// 재생 중인 bgm이 없을 때는 새로 dest에 해당하는 bgm 플레이
		if (!loopBgm)
		{
			List<MultipleAudioUnit> destAudioUnit = null;
			mutipleAudioDictionary.TryGetValue(dest, out destAudioUnit);

			if (destAudioUnit == null)
			{
				return;
			}

			// Only the first source under the key is used, and its mute follows the sound switch
			// rather than the effect switch.
			loopBgm = destAudioUnit[0].audio;
			loopBgm.Play();
			loopBgm.mute = !soundSwitch;
			pendingBgm = loopBgm;

			StartCoroutine(XIn(duration, loopBgm, () =>
				{
					pendingBgm = null;
				}));

			return;
		}

		// 재생하려는 bgm이 현재 재생 중인 bgm과 같을 때는 함수 종료
		if (loopBgm.name == dest)
		{
			return;
		}

		// 재생하려는 bgm이 현재 재생 중인 bgm과 다를 때는 다른 bgm으로 전환
		List<MultipleAudioUnit> srcAudioUnit = null;
		mutipleAudioDictionary.TryGetValue(dest, out srcAudioUnit);

		if (srcAudioUnit == null)
		{
			return;
		}
		// Marked as pending before the crossfade, so both switch setters treat it as background
		// while both tracks play.
		pendingBgm = srcAudioUnit[0].audio;

		pendingBgm.mute = !soundSwitch;
		StartCoroutine(XFade(duration, loopBgm, srcAudioUnit[0].audio, () =>
			{
				loopBgm = srcAudioUnit[0].audio;
				pendingBgm = null;
			}));
	}

	/// <summary>
	/// loopBgm is left pointing at the stopped source, so a later FadeBgm naming it takes the
	/// same-name return.
	/// </summary>
	public void FadeOutBgm()
	{
		StartCoroutine(XOut(bgmFadeInTime, loopBgm, null));
	}

	/// <summary>
	/// Skipped when effects are off or either name is unknown; loopBgm is not updated.
	/// </summary>
	public void FadeAudio(float duration, string source, string dest)
	{
		if (isSoundMute)
			return;

		List<MultipleAudioUnit> srcMusic = null;
		List<MultipleAudioUnit> destMusic = null;

		mutipleAudioDictionary.TryGetValue(source, out srcMusic);
		mutipleAudioDictionary.TryGetValue(dest, out destMusic);

		if (srcMusic == null || destMusic == null)
		{
			return;
		}

		StartCoroutine(XFade(duration, srcMusic[0].audio, destMusic[0].audio, null));
	}

	/// <summary>
	/// FadeOutIn 코루틴을 실행합니다.
	/// </summary>
	/// <param name="inDuration">FadeIn의 길이</param>
	/// <param name="outDuration">FadeOut의 길이</param>
	/// <param name="waitTime">FadeOut 후 FadeIn 까지의 길이</param>
	/// <param name="minVolume">FadeOut 후의 볼륨</param>
	/// <param name="audioName">실행할 Audio의 이름</param>
	public void FadeOutInAudio(float inDuration, float outDuration, float waitTime, float minVolume, string audioName)
	{
		// Unknown names are ignored; the first source under the name is the one faded.
		List<MultipleAudioUnit> audioUnit = null;

		mutipleAudioDictionary.TryGetValue(audioName, out audioUnit);

		if (audioUnit == null)
		{
			return;
		}

		StartCoroutine(XFadeOutIn(inDuration, outDuration, waitTime, minVolume, audioUnit[0].audio));
	}

	/// <summary>
	/// Skips every source whose name matches the background or pending track, so all units under
	/// those keys follow the sound switch instead.
	/// </summary>
	private void SetEffectSwitch(bool effectSwitch)
	{
		foreach (var key in mutipleAudioDictionary)
		{
			foreach (var unit in key.Value)
			{
				if (loopBgm != null && unit.audioName == loopBgm.name)
					continue;

				if (pendingBgm != null && unit.audioName == pendingBgm.name)
					continue;

				unit.audio.mute = !effectSwitch;
			}
		}
		// Recorded after the loop, for the play methods to check.
		isSoundMute = !effectSwitch;
	}

	/// <summary>
	/// Touches only the background and pending sources, the counterpart of SetEffectSwitch.
	/// </summary>
	private void SetSoundSwitch(bool soundSwitch)
	{
		if (loopBgm != null)
		{
			loopBgm.mute = !soundSwitch;
		}
		if (pendingBgm != null)
		{
			pendingBgm.mute = !soundSwitch;
		}
	}

	/// <summary>
	/// Calls the private setters directly, so the properties, their bindings and the saved
	/// preferences keep their old values; the next property assignment reapplies mute from them.
	/// </summary>
	public void MuteAllAudio()
	{
		SetSoundSwitch(false);
		SetEffectSwitch(false);
	}

	public void ResumeAllAudio()
	{
	}

	/// <summary>
	/// Plays the first source unless it is already playing, and leaves its mute unchanged.
	/// </summary>
	public void PlayAudioIgnorePause(string audioName)
	{
		if (isSoundMute)
			return;

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			if (bgmInfo.audio.isPlaying)
			{
				return;
			}
			bgmInfo.audio.Play();
		}
	}

	/// <summary>
	/// Filters null or empty names before dispatching, which the two-argument StopMultipleAudio
	/// does not do itself.
	/// </summary>
	public void PlayMultipleAudio(string audioName, object owner, bool play)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (play)
		{
			PlayMultipleAudio(audioName, owner);
		}
		else
		{
			StopMultipleAudio(audioName, owner);
		}
	}

	public void PlaySingleAudio(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (isSoundMute)
			return;

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			// isSoundMute is false here, because the method would have returned earlier, so this
			// unmutes the source; Play on a playing source restarts it.
			bgmInfo.audio.mute = isSoundMute;
			bgmInfo.audio.Play();
		}
	}

	public bool IsPlayingMusic(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return false;
		}

		// With effects off, this reports false even for a source that is still playing.
		if (isSoundMute)
			return false;

		if (mutipleAudioDictionary.ContainsKey(audioName)
			&& mutipleAudioDictionary[audioName][0].audio.isPlaying)
		{
			return true;
		}

		return false;
	}

	public void PlaySingleLoopAudio(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (isSoundMute)
			return;

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			if (bgmInfo.audio.isPlaying)
			{
				return;
			}

			bgmInfo.audio.mute = isSoundMute;
			// Looping stays set on the source until StopSingleLoopAudio clears it.
			bgmInfo.audio.loop = true;
			bgmInfo.audio.Play();
		}
	}

	/// <summary>
	/// Not gated by the effect switch, so a loop can still be stopped while effects are off.
	/// </summary>
	public void StopSingleLoopAudio(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			if (!bgmInfo.audio.isPlaying)
			{
				return;
			}

			bgmInfo.audio.mute = isSoundMute;
			bgmInfo.audio.loop = false;
			bgmInfo.audio.Stop();
		}
	}

	/// <summary>
	/// Restarts the first source from the beginning, whatever isSoundMute is.
	/// </summary>
	public void InterruptPlaySingleAudio(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			if (bgmInfo.audio.isPlaying)
			{
				bgmInfo.audio.Stop();
			}
			bgmInfo.audio.Play();
		}
	}

	public void PlayRandomPitchAudio(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			if (bgmInfo.audio.isPlaying)
			{
				return;
			}

			// The float Range includes both ends, so pitch lies between 0.5 and 1. The pitch stays
			// on the source until PlayMultipleAudio resets it to 1.
			bgmInfo.audio.pitch = UnityEngine.Random.Range(0.5f, 1);
			bgmInfo.audio.Play();
		}
	}

	public void StopSingleAudio(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfo = mutipleAudioDictionary[audioName][0];

			bgmInfo.audio.Stop();
		}
	}

	/// <summary>
	/// Reuses an idle source; otherwise it clones baseAudioPrefab under the first source with the
	/// same clip.
	/// </summary>
	public void PlayMultipleAudio(string audioName, object owner)
	{
		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (isSoundMute)
			return;

		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfoList = mutipleAudioDictionary[audioName];
			MultipleAudioUnit bgmInfo = null;

			// The loop keeps overwriting, so the last idle source in list order is the one picked.
			foreach (var ownerAudio in bgmInfoList)
			{
				if (ownerAudio.audio.isPlaying == false)
				{
					bgmInfo = ownerAudio;
				}
			}

			if (bgmInfo == null)
			{
				// The count includes the original; with maxAudioCount 10 and ten sources all
				// playing, the request is dropped.
				if (bgmInfoList.Count >= maxAudioCount)
				{
					return;
				}

				var firstBgmInfo = bgmInfoList[0];

				var o = GameObject.Instantiate(baseAudioPrefab);
				o.transform.SetParent(firstBgmInfo.audio.transform, false);
				o.name = audioName;

				var newBgmInfo = new MultipleAudioUnit()
				{
					audioName = audioName,
					audio = o.GetComponent<AudioSource>(),
				};
				newBgmInfo.audio.clip = firstBgmInfo.audio.clip;

				bgmInfo = newBgmInfo;

				mutipleAudioDictionary[audioName].Add(newBgmInfo);
			}

			// The owner tag lets StopMultipleAudio stop only this caller's copies.
			bgmInfo.owner = owner;
			bgmInfo.audio.pitch = 1;
			bgmInfo.audio.Play();
		}
	}

	/// <summary>
	/// Stops every source under the name whose owner is the same reference. A null owner matches
	/// units never tagged, such as those made in Awake. Units keep their owner after stopping until
	/// a later play retags them.
	/// </summary>
	public void StopMultipleAudio(string audioName, object owner)
	{
		if (mutipleAudioDictionary.ContainsKey(audioName))
		{
			var bgmInfoList = mutipleAudioDictionary[audioName];

			foreach (var ownerAudio in bgmInfoList)
			{
				if (owner == ownerAudio.owner)
				{
					ownerAudio.audio.Stop();
				}
			}
		}
	}
}
