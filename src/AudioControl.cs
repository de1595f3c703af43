/*
 * Wraps two AudioSources in a singleton, one for background music and one for one-shot effects,
 * and loads every clip from Resources in the constructor. PlayMusic starts the ChangeAudio
 * coroutine inside a Task: ChangeAudio fades the current clip out through ReduceVolume, swaps in
 * the new clip and fades it in. StopMusic and QuickStopMusic fade to silence at two speeds.
 * ChangeMusicTask and ReduceVoiceTask hold the coroutine in progress, so a new request stops the
 * old one first. CreateAudioControl must run before use, and playback is skipped whenever
 * PlayerSys.Instance.IsMusicOn() returns false.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 音效控制
/// </summary>
public class AudioControl
{

    /// <summary>
    /// 背景音类型
    /// </summary>
    public enum MusicType
    {
        None,
        Login,
        Game
    }
    /// <summary>
    /// Each value selects one clip field in PlaySound; that switch has no default case, so a value
    /// without its own case plays nothing.
    /// </summary>
    public enum SoundType
    {
        TanShe,
        FaShe,
        JiHuo,
        XiaoCHu,
        Button,
        Activity,
        Win,
        Luck,
        Clear,
        AddSpeed,
        BrokenObstacle,
        Bubble,
        AddLife,
        Score,
        ReduceLife
    }

    /// <summary>
    /// Set only by CreateAudioControl and null until that call.
    /// </summary>
    public static AudioControl Instance;

    /// <summary>
    /// 音乐
    /// </summary>
    AudioSource Music_;

    /// <summary>
    /// 音频类型
    /// </summary>
    MusicType MusicTypeInst_ = MusicType.None;

    /// <summary>
    /// 背景音
    /// </summary>
    AudioClip MusicClip_;

    /// <summary>
    /// 登录音
    /// </summary>
    AudioClip LoginClip_;

    /// <summary>
    /// 游戏内音
    /// </summary>
    AudioClip GameClip_;

    /// <summary>
    /// ReduceVoiceTask tracks the fade-out started inside ChangeAudio. ChangeMusicTask below tracks
    /// the whole change or stop coroutine on the music source. Each is checked with Running and
    /// stopped before it is replaced.
    /// </summary>
    Task ReduceVoiceTask;
    Task ChangeMusicTask;

    /// <summary>
    /// 音效
    /// </summary>
    AudioSource Sound_;
    AudioClip TanShe;
    AudioClip FaShe;
    AudioClip JiHuo;
    AudioClip XiaoCHu;
    AudioClip Button;
    AudioClip Activity;
    AudioClip Win;
    AudioClip Luck;
    AudioClip Clear;
    AudioClip AddSpeed;
    AudioClip BrokenObstacle;
    AudioClip Bubble;
    AudioClip AddLife;
    AudioClip Score;
    AudioClip ReduceLife;

    /// <summary>
    /// Activity is loaded from Audio/Luck and Luck from Audio/Fireworks, so for these two the field
    /// name and the resource name differ. MusicClip_ is not loaded here; PlayMusic sets it.
    /// </summary>
    private AudioControl(AudioSource music, AudioSource sound)
    {
        this.Music_ = music;
        this.Sound_ = sound;
        GameClip_ = Resources.Load<AudioClip>("Audio/Battle");
        LoginClip_ = Resources.Load<AudioClip>("Audio/Login");
        TanShe = Resources.Load<AudioClip>("Audio/TanShe");
        FaShe = Resources.Load<AudioClip>("Audio/FaShe");
        JiHuo = Resources.Load<AudioClip>("Audio/JiHuo");
        XiaoCHu = Resources.Load<AudioClip>("Audio/XiaoCHu");
        Button = Resources.Load<AudioClip>("Audio/Button");
        Activity = Resources.Load<AudioClip>("Audio/Luck");
        Win = Resources.Load<AudioClip>("Audio/Win");
        Luck = Resources.Load<AudioClip>("Audio/Fireworks");
        Clear = Resources.Load<AudioClip>("Audio/Clear");
        AddSpeed = Resources.Load<AudioClip>("Audio/AddSpeed");
        BrokenObstacle = Resources.Load<AudioClip>("Audio/BrokenObstacle");
        Bubble = Resources.Load<AudioClip>("Audio/Bubble");
        AddLife = Resources.Load<AudioClip>("Audio/AddLife");
        Score = Resources.Load<AudioClip>("Audio/Score");
        ReduceLife = Resources.Load<AudioClip>("Audio/ReduceLife");
    }

    /// <summary>
    /// Only the first call builds the instance; later calls keep the first pair of sources and
    /// ignore their arguments.
    /// </summary>
    public static void CreateAudioControl(AudioSource music, AudioSource sound)
    {
        if (AudioControl.Instance == null)
        {
            AudioControl.Instance = new AudioControl(music, sound);
        }
    }

    /// <summary>
    /// 获取正在播放的音乐类型
    /// </summary>
    public MusicType GetNowMusicType()
    {
        return MusicTypeInst_;
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    public void PlayMusic(MusicType type)
    {
        // With music switched off, the request is ignored entirely and the recorded type is left
        // unchanged.
        if(PlayerSys.Instance.IsMusicOn())
        {
            // MusicTypeInst_ is the type most recently requested, reset to None when a stop
            // begins. Asking again for that type returns here, so a fade-in already running is not
            // restarted.
            if (MusicTypeInst_ == type)
            {
                return;
            }
            Music_.gameObject.SetActive(true);
            // Only Login and Game pick a clip; for None, neither the recorded type nor MusicClip_
            // changes here.
            switch (type)
            {
                case MusicType.Login:
                    MusicTypeInst_ = MusicType.Login;
                    MusicClip_ = LoginClip_;
                    break;
                case MusicType.Game:
                    MusicTypeInst_ = MusicType.Game;
                    MusicClip_ = GameClip_;
                    break;
            }
          
            // An unfinished change or stop coroutine is halted first, so the new ChangeAudio does
            // not compete with it for the volume.
            if (ChangeMusicTask != null && ChangeMusicTask.Running)
            {
                Debugger.Log("停止协程");
                ChangeMusicTask.Stop();
            }
            ChangeMusicTask = new Task(ChangeAudio(Music_, MusicClip_), true);
        }     
    }

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="audioSource">播放语音组件</param>
    /// <param name="audio">语音</param>
    IEnumerator ChangeAudio(AudioSource audioSource, AudioClip audio)
    {
        //播放语音的时候停止减少语音协程，防止停止语音
        if (ReduceVoiceTask != null && ReduceVoiceTask.Running)
        {
            ReduceVoiceTask.Stop();
        }
        //如果语音组件播放的不是目标语音，降低音量
        if (audioSource.clip != audio)
        {
            // ReduceVolume has no steps while the source has no clip, so the first change skips
            // the fade-out.
            ReduceVoiceTask = new Task(ReduceVolume(audioSource), true);
            // Polls once per frame until the fade-out is done, which leaves the source at volume 0
            // and stopped.
            while (ReduceVoiceTask.Running)
            {
                yield return null;
            }
        }
        //如果音量降为0，改变音频文件
        if(audioSource.clip == null)
        {
            // On this path the fade-out was skipped, so the volume is forced to 0 to make the
            // fade-in below start from silence.
            audioSource.volume = 0;
        }
        audioSource.clip = audio;
        // PlayMusic passes Music_ itself as audioSource, so this checks the same source; after
        // ReduceVolume has stopped it, Play restarts it with the new clip.
        if (!Music_.isPlaying)
        {
            Debugger.Log("播放");
            Music_.Play();
        }
        // Fades in by 0.09 every 0.1 s. From 0 the volume goes 0.09, 0.18 and on to about 0.99
        // after eleven steps; the twelfth step would pass 1, so it is clamped to exactly 1, which
        // ends the loop after about 1.2 s.
        while (audioSource.volume < 1)
        {
            if (audioSource.volume + 0.09f > 1)
            {
                audioSource.volume = 1;
            }
            else{
                audioSource.volume += 0.09f;
            }
          
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// 音量减小协程
    /// </summary>
    private IEnumerator ReduceVolume(AudioSource audioSource)
    {
        // A source with no clip is left untouched, including its volume and play state.
        if(audioSource.clip != null)
        {
            // Mirrors the fade-in. From 1 it takes twelve 0.1 s steps, and the last one is clamped
            // to 0 so the loop can end; the source is then stopped.
            while (audioSource.volume > 0)
            {
                if(audioSource.volume - 0.09f < 0)
                {
                    audioSource.volume = 0;
                }
                else
                {
                    audioSource.volume -= 0.09f;
                }
                yield return new WaitForSeconds(0.1f);
            }
            
            audioSource.Stop();
        }
    }
    /// <summary>
    /// 音量减速度减小协程
    /// </summary>
    private IEnumerator QuickReduceVolume(AudioSource audioSource)
    {
        if (audioSource.clip != null)
        {
            // Uses steps of 0.4 instead of 0.09. From 1 the volume goes 0.6, then 0.2, then clamps
            // to 0: three steps, about 0.3 s.
            while (audioSource.volume > 0)
            {
                if (audioSource.volume - 0.4f < 0)
                {
                    audioSource.volume = 0;
                }
                else
                {
                    audioSource.volume -= 0.4f;
                }
                yield return new WaitForSeconds(0.1f);
            }
            audioSource.Stop();
        }
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseMusic()
    {
        // Pausing needs the music setting on and the source playing, while UnPause below checks
        // only the music setting.
        if (PlayerSys.Instance.IsMusicOn() && Music_.isPlaying)
        {
            Music_.Pause();
        }
    }

    /// <summary>
    /// 解除背景音乐暂停
    /// </summary>
    public void UnPauseMusic()
    {
        if(PlayerSys.Instance.IsMusicOn())
        {
            Music_.UnPause();
        }     
    }

    /// <summary>
    /// 停止音乐播放
    /// </summary>
    public void StopMusic()
    {
        // Nothing happens unless the source is playing, and in that case the recorded type keeps
        // its value.
        if (Music_.isPlaying)
        {
            if (ChangeMusicTask != null && ChangeMusicTask.Running)
            {
                ChangeMusicTask.Stop();
            }
            ChangeMusicTask = new Task(ReduceVolume(Music_), true);
            // Resetting the type lets a later PlayMusic for the same type go through. The clip
            // stays assigned, so that later ChangeAudio skips the fade-out, calls Play and fades
            // the same clip back in from 0.
            MusicTypeInst_ = MusicType.None;
        }
    }

    /// <summary>
    /// 快速音效停止音乐播放
    /// </summary>
    public void QuickStopMusic()
    {
        if (Music_.isPlaying)
        {
            if (ChangeMusicTask != null && ChangeMusicTask.Running)
            {
                ChangeMusicTask.Stop();
            }
            ChangeMusicTask = new Task(QuickReduceVolume(Music_), true);
            MusicTypeInst_ = MusicType.None;
        }
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySound(SoundType type)
    {
        // Effects use the same music switch; the effect source is activated before each shot.
        if(PlayerSys.Instance.IsMusicOn())
        {
            Sound_.gameObject.SetActive(true);
            switch (type)
            {
                case SoundType.TanShe:
                    Sound_.PlayOneShot(TanShe);
                    break;
                case SoundType.FaShe:
                    Sound_.PlayOneShot(FaShe);
                    break;
                case SoundType.JiHuo:
                    Sound_.PlayOneShot(JiHuo);
                    break;
                case SoundType.XiaoCHu:
                    Sound_.PlayOneShot(XiaoCHu);
                    break;
                case SoundType.Button:
                    Sound_.PlayOneShot(Button);
                    break;
                case SoundType.Activity:
                    Sound_.PlayOneShot(Activity);
                    break;
                case SoundType.Luck:
                    Sound_.PlayOneShot(Luck);
                    break;
                case SoundType.Win:
                    Sound_.PlayOneShot(Win);
                    break;
                case SoundType.Clear:
                    Sound_.PlayOneShot(Clear);
                    break;
                case SoundType.AddSpeed:
                    Sound_.PlayOneShot(AddSpeed);
                    break;
                case SoundType.BrokenObstacle:
                    Sound_.PlayOneShot(this.BrokenObstacle);
                    break;
                case SoundType.Bubble:
                    Sound_.PlayOneShot(this.Bubble);
                    break;
                case SoundType.AddLife:
                    Sound_.PlayOneShot(this.AddLife);
                    break;
                case SoundType.Score:
                    Sound_.PlayOneShot(this.Score);
                    break;
                case SoundType.ReduceLife:
                    Sound_.PlayOneShot(this.ReduceLife);
                    break;
            }
        }
    }
}
