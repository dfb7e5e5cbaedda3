/*
 * Keeps one AudioSource per loaded clip, each on its own GameObject kept across scene loads, and
 * plays, stops, fades or destroys it by looking it up under the clip's name. LoadSound must run
 * for a clip before any other call that takes that clip, because the others index the dictionary
 * directly and throw KeyNotFoundException for an unknown name. Fades run as coroutines on this
 * component and change the source's volume once per frame.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager :MonoBehaviour {

	/// <summary>
	/// Keyed by clip name, so two clips sharing a name share one source.
	/// </summary>
	Dictionary<string,AudioSource> m_audio_player = new Dictionary<string,AudioSource>();
	
	/// <summary>
	/// Read by GetVolume and written by Volume; no other member here uses it.
	/// </summary>
	float volume=1f;
	/// <summary>
	/// PlaySound checks soundsActive and PlayMusic checks musicActive; the two paths are otherwise
	/// identical, so the caller's choice of method decides which flag applies.
	/// </summary>
	public bool soundsActive=true;
	public bool musicActive=true;

	public static SoundManager instance=null;
	
	void Awake( ) {
		m_audio_player.Clear();
		
		instance=this;
	}
	
	void OnDisable( ) {
		m_audio_player.Clear();
	}
	
	public float GetVolume() {
		return volume;
	}
	public void Volume(float _value) {
		volume=_value;
	}

	public void ChangeVolume(float _newSoundVolume, float delayTime, AudioClip audio) {
		StartCoroutine(FadeSound(m_audio_player[audio.name].clip, _newSoundVolume, delayTime));
	}

	public bool IsAudioPlaying(AudioClip _audio) {
		return m_audio_player[_audio.name].isPlaying;
	}

	public void PlaySound(AudioClip _audio) {
		if(soundsActive==true) {
			m_audio_player[_audio.name].Play();
		}
	}
	public void PlaySound(AudioClip _audio, float _volume) {
		if(soundsActive==true) {
			// The new volume stays on the source for later plays that pass no volume.
			m_audio_player[_audio.name].volume=_volume;
			m_audio_player[_audio.name].Play();
		}
	}

	public void PlayMusic(AudioClip _audio) {
		if(musicActive==true) {
			m_audio_player[_audio.name].Play();
		}
	}
	public void PlayMusic(AudioClip _audio, float _volume) {
		if(musicActive==true) {
			m_audio_player[_audio.name].volume=_volume;
			m_audio_player[_audio.name].Play();
		}
	}
	public void LoadSound(AudioClip clip, float volume, bool repeat) {
		// A second load under an existing name is ignored, keeping the first load's volume and
		// loop setting.
		if(!m_audio_player.ContainsKey(clip.name)) {
			AudioSource source;

			GameObject audioPlayer=new GameObject(string.Format("Audio2D_{0}", clip.name));
			audioPlayer.transform.position=Vector3.zero;
			source=(AudioSource)audioPlayer.AddComponent(typeof(AudioSource));
			source.playOnAwake = false;
			source.volume = volume;
			source.pitch=1.0f;

			source.clip = clip;
			source.loop = repeat;
			source.Stop();
			
			DontDestroyOnLoad(audioPlayer);

			m_audio_player.Add(clip.name, source);
		}
	}
	public void StopSound(AudioClip _audio) {
		m_audio_player[_audio.name].Stop();
	}
	public void StopAndDestroySound(AudioClip _audio, bool destroyGO) {
		m_audio_player[_audio.name].Stop();
		if(destroyGO==true) {
			Destroy(m_audio_player[_audio.name].gameObject);
		}

		// Clearing the clip matters when destroyGO is false: the GameObject survives but holds no
		// clip and is no longer tracked.
		m_audio_player[_audio.name].clip=null;
		m_audio_player.Remove(_audio.name);
	}
	public void StopAllMusicAndDestroy() {
		// Runs backwards because StopAndDestroySound removes entries. Playing sources fade out
		// over one second instead and are removed when the fade ends.
		for(int i=m_audio_player.Count-1;i>-1;i--) {
			AudioSource anAS=m_audio_player[m_audio_player.Keys.ElementAt(i)].audio;
			if(anAS.isPlaying==true) {
				StartCoroutine(FadeAudio(1.0f, anAS.clip,anAS.volume,true,Fade.Out)); 
			} else {
				StopAndDestroySound(anAS.clip, true);
			}
		}
	}
	public void StopAllSounds() {
		for(int i=0;i<m_audio_player.Count;i++) {
			AudioSource anAS=m_audio_player[m_audio_player.Keys.ElementAt(i)].audio;
			StopSound(anAS.clip); 
		}
	}

	public IEnumerator FadeAudio(float timer, AudioClip _audio, float _volume, bool destroySound, Fade fadetype) {
		float start = fadetype == Fade.In ? 0f : _volume;
		float end = fadetype == Fade.In ? _volume : 0f;
		float i = 0.0f;
		// With timer 2 at 30 frames per second, i rises by about 0.0167 per frame and the loop
		// ends after about 60 frames; Lerp clamps i above 1 to end.
		float step = 1.0f/timer;
		while(i<1.0f) {
			i+=step * Time.deltaTime;
			m_audio_player[_audio.name].volume = Mathf.Lerp(start, end, i);
			yield return 0;
		}

		if(fadetype==Fade.Out) {
			if(destroySound==true) {
				StopAndDestroySound(_audio, destroySound);
			} else {
				StopSound(_audio);
			}
		}
	}
	public IEnumerator FadeSound(AudioClip _audio, float _volume, float _delayTime) {
		float start = m_audio_player[_audio.name].volume;
		float i = 0f;
		float step = 1.0f/_delayTime;
		while(i<1.0f) {
			i+=step * Time.deltaTime;
			m_audio_player[_audio.name].volume = Mathf.Lerp(start, _volume, i);
			yield return 0;
		}
	}
}

public enum Fade { In, Out }
