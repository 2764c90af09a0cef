/*
 * Gives each AudioType value its own AudioSource component on this GameObject and handles playing,
 * stopping, pausing, resuming and volume fades for them. Start asks ResourceManagerEx to load the
 * "Audio" asset bundle with this object as listener. EndLoadResource then fills the dictionary,
 * unloads the bundle and starts the menu music; until then every lookup misses, so Play returns
 * null. GetAudioGeneralType sorts each AudioType into the sound or music band, which picks the
 * enable flag and default volume it uses. Fades are stored in changingAudioDic and moved forward
 * every frame in Update, and pauseAudio_List holds only the sources this class paused.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class AudioController : MonoBehaviour, ILoadResourceListening
{
    /// <summary>
    /// Values strictly between SoundStart and SoundEnd are sounds, values strictly between
    /// MusicStart and MusicEnd are music, and the markers and None sort as None, which is never
    /// played. LoadResource walks every integer below Max, so a new entry must sit inside a band
    /// and below Max.
    /// </summary>
    public enum AudioType
    {
        None = 0,

        //Sound
        SoundStart = 100,
        Footsteps = 101,
        JumpLand = 102,
        CurrencyCollection = 103,
        PowerupCollection = 104,
        ButtonTap = 105,
        TiresSqueal = 106,
        Siren = 107,
        Roll = 108,
        CompressionSpring = 109,
        Back = 110,
        Currency = 111,

        SliverCoins = 112,
        CopperCoins = 113,
        FlyCurrency = 114,
        Prop = 115,
        Food = 116,

        DieBurn = 117, //燃烧死亡
        DieCollision = 118, //碰撞死亡
        DieFall = 119, //掉落死亡
        DieFrozen = 120, //冰冻死亡

        DisappearMonsterdead1 = 121, //怪物死亡1
        DisappearMonsterdead2 = 122, //怪物死亡2
        Jump1 = 123,
        Jump2 = 124,
        Pause = 125,
        Speedup = 126,
        Sprint = 127,
        TimeCountDown = 128,
        FightResultPanel = 129,
        GetReward = 130,

        dolphinBoom = 131,

        Mushroom = 132, // 蘑菇弹跳跳板
        SnailElectric = 133, //蜗牛雷达
        AutoCollect = 134, //自动收集
        Turn = 135, //转弯
        FloatingBrick = 136,//浮空砖块
        Teapot = 137,//茶壶

        //ROLE GUOTAOQI
        RoleGTQSelect = 138,
        /// <summary>
        /// These take implicit values 139 to 142, so the next explicit 143 follows with no gap;
        /// inserting a member here would make it share 143 with RoleXiongDaSelect.
        /// </summary>
        RoleGTQStart,
        RoleGTQBuff,
        RoleGTQFly,
        RoleGTQDeath,
        //ROLE XIONGDA
        RoleXiongDaSelect = 143,
        RoleXiongDaStart,
        RoleXiongDaBuff,
        RoleXiongDaFly,
        RoleXiongDaDeath,

        //ROLE XIONGER
        RoleXiongErSelect = 148,
        RoleXiongErStart,
        RoleXiongErBuff,
        RoleXiongErFly,
        RoleXiongErDeath,

        //搜索秒杀消灭
        Supereliminat_1 = 153, //播报消灭搜索1
        Supereliminat_2 = 154, //播报消灭搜索2
        Supereliminat_3 = 155, //播报消灭搜索3
        Supereliminat_4 = 156, //播报消灭搜索4
        SoundEnd = 157,


        //Music
        MusicStart = 200,
        MainMenuMusic = 201,
        IngameMusic_Endless = 202,
        IngameMusic_Boss = 203,
        IngameMusic_Cooking = 204,
        MusicEnd = 205,

        Max = 206
    }

    public enum AudioGeneralType
    {
        None = 0,
        Music,
        Sound
    }

    public const string PREF_MUSIC_KEY = "MusicEnable";
    public const string PREF_SOUND_KEY = "SoundEnable";

    private const string AUDIO_PATH = "Audio/";

    public static AudioController Instance = null;

    /// <summary>
    /// Holds only types whose clip was found, filled once by LoadResource; any other type misses
    /// and is quietly ignored by every method.
    /// </summary>
    private Dictionary<AudioType, AudioSource> audioDic = new Dictionary<AudioType, AudioSource>();
    private List<AudioSource> pauseAudio_List = new List<AudioSource>();
    /// <summary>
    /// Maps a source to the volume it is fading toward; it is created in Awake, and Update relies
    /// on that.
    /// </summary>
    private Dictionary<AudioSource, float> changingAudioDic;
    private bool musicEnable = true;
    private bool soundEnable = true;
    private float musicVolume = 1;
    private float soundVolume = 1;

    public bool MusicEnable
    {
        get { return musicEnable; }
        set
        {
            // Turning music on always restarts MainMenuMusic at 0.5, fading to 1 at 0.1 per second
            // (about 5 seconds), whatever music played before; that overload doesn't stop other
            // music tracks.
            if (musicEnable != value)
            {
                musicEnable = value;
                if (musicEnable)
                {
                    Play(AudioType.MainMenuMusic, 0.5f, 1, 1, false);
                }
                else
                {
                    Stop(AudioController.AudioGeneralType.Music);
                }
            }
        }
    }

    public bool SoundEnable
    {
        get { return soundEnable; }
        set
        {
            if (soundEnable != value)
            {
                soundEnable = value;
                // Turning sounds back on starts nothing; it only lets later Play calls through.
                if (!soundEnable)
                {
                    Stop(AudioController.AudioGeneralType.Sound);
                }
            }
        }
    }

    public float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            // Only stored; it reaches sources through DefaultVolume on the next one-argument Play,
            // not sources already playing.
            if (value != musicVolume)
            {
                musicVolume = value;
            }
        }
    }

    public float SoundVolume
    {
        get { return soundVolume; }
        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
            }
        }
    }

    public GameObject CacheGameObject;

    void Awake()
    {
        // A later instance replaces this reference.
        Instance = this;

        this.CacheGameObject = gameObject;
        changingAudioDic = new Dictionary<AudioSource, float>();

        if (SystemSettingsPanel.systemData != null)
        {
            // Sound goes through the property, whose Stop returns at once on the still-empty
            // dictionary; music is set on the field, so the setter's Play call is skipped.
            SoundEnable = SystemSettingsPanel.systemData.isPlaySound;
            musicEnable = SystemSettingsPanel.systemData.isPlayMusic;
        }
    }

    void Start()
    {
        ResourceManagerEx.Singleton().IEAsynLoadAssetBundle("Audio", this);
    }

    /// <summary>
    /// Listener callback; the dictionary must be built before the bundle is unloaded and before the
    /// menu music is played through the overload that stops other music.
    /// </summary>
    public void EndLoadResource()
    {
        LoadResource();
        ResourceCMFun.UnLoad("Audio", false);
        Play(AudioType.MainMenuMusic, false);
    }


    // Update is called once per frame
    void Update()
    {
        // Keys are copied first because removing from the dictionary while enumerating it directly
        // would throw.
        List<AudioSource> keys = new List<AudioSource>(changingAudioDic.Keys);
        foreach (AudioSource audioSource in keys)
        {
            // Moves at most 0.1 volume per second, so 1 to 0 takes 10 seconds; MoveTowards returns
            // the target exactly once within one step, which lets the equality test below end the
            // fade.
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, changingAudioDic[audioSource], Time.deltaTime * 0.1f);
            if (audioSource.volume == changingAudioDic[audioSource])
            {
                changingAudioDic.Remove(audioSource);
            }
        }
    }

    void Initialize()
    {

    }

    public void LoadResource()
    {
        // Adds an AudioSource for every integer from 0 to 205, even ones with no clip, and only
        // registers those with a clip; a second call would hit duplicate keys in Add and throw.
        int count = (int)AudioType.Max;
        for (int i = 0; i < count; ++i)
        {
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();

            string path = ResourceDatabase.BuildResourcePath(ResType.Audio, Enum.GetName(typeof(AudioController.AudioType), i));
            AudioClip audioClip = ResourceCMFun.GetAudio(path, "Audio") as AudioClip;

            if (audioClip != null && audioSource != null && !audioDic.ContainsValue(audioSource))
            {
                audioSource.clip = audioClip;
                audioSource.playOnAwake = false;

                bool loop = false;
                // Only the four music tracks and these continuous effects loop; every other clip
                // plays once.
                if (i == (int)AudioType.IngameMusic_Boss
                    || i == (int)AudioType.IngameMusic_Cooking
                    || i == (int)AudioType.IngameMusic_Endless
                    || i == (int)AudioType.MainMenuMusic
                    || i == (int)AudioType.Footsteps
                    || i == (int)AudioType.Speedup
                    || i == (int)AudioType.Sprint
                    || i == (int)AudioType.SnailElectric
                    || i == (int)AudioType.AutoCollect
                  )
                {
                    loop = true;
                }

                audioSource.loop = loop;

                audioDic.Add((AudioType)i, audioSource);
            }
        }
    }

    /// <summary>
    /// Returns false for types with no loaded source.
    /// </summary>
    public bool IsPlaying(AudioType audioType)
    {
        AudioSource audioSource = null;
        audioDic.TryGetValue(audioType, out audioSource);
        if (audioSource != null)
        {
            return audioSource.isPlaying;
        }
        return false;
    }

    public void StopAll()
    {
        if (audioDic == null)
            return;
        foreach (AudioSource audioSource in audioDic.Values)
        {
            if (audioSource != null && audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }

    public void Stop(AudioGeneralType audioGeneralType)
    {
        if (AudioGeneralType.None == audioGeneralType || audioDic == null || audioDic.Count == 0)
            return;

        // Safe to enumerate here because Stop(AudioType) never changes the dictionary.
        foreach (AudioType audioType in audioDic.Keys)
        {
            if (audioGeneralType == GetAudioGeneralType(audioType))
            {
                Stop(audioType);
            }
        }
    }

    public void Stop(AudioType audioType)
    {
        AudioSource audioSource = null;
        audioDic.TryGetValue(audioType, out audioSource);

        if (audioSource != null && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Music is scaled by 0.65, so musicVolume 1 gives 0.65; sounds and None get soundVolume
    /// unscaled.
    /// </summary>
    public float DefaultVolume(AudioType audioType)
    {
        float volume = 1;
        if (GetAudioGeneralType(audioType) == AudioGeneralType.Music)
            volume = musicVolume * 0.65f;
        else
            volume = soundVolume;
        return volume;
    }

    public AudioSource Play(AudioType audioType, bool isRestart = false)
    {
        float volume = DefaultVolume(audioType);

        // Stops every other track from MainMenuMusic through IngameMusic_Cooking; the requested
        // one keeps playing unless isRestart is set.
        if (GetAudioGeneralType(audioType) == AudioGeneralType.Music)
        {
            //cancel all musics
            for (AudioType key = AudioType.MainMenuMusic; key < AudioType.MusicEnd; ++key)
            {
                if (key != audioType)
                {
                    AudioSource tmpaudioSource = null;
                    audioDic.TryGetValue(key, out tmpaudioSource);
                    if (tmpaudioSource != null)
                    {
                        tmpaudioSource.Stop();
                    }
                }
            }
        }

        // Start and goal volume are equal here, so no new fade is registered.
        return Play(audioType, volume, volume, 1f, isRestart);
    }

    public AudioSource Play(AudioType audioType, float volume, float goalVolume, float pitch = 1f, bool isRestart = false)
    {
        AudioGeneralType audioGeneralType = GetAudioGeneralType(audioType);

        // Band markers and None return null before the enable flag is checked.
        if (AudioGeneralType.None == audioGeneralType)
        {
            return null;
        }

        bool bPlay = audioGeneralType == AudioGeneralType.Music ? musicEnable : soundEnable;
        if (!bPlay)
            return null;

        AudioSource audioSource = null;
        audioDic.TryGetValue(audioType, out audioSource);

        if (audioSource != null)
        {
            if (isRestart)
            {
                audioSource.Stop();
            }
            // Any existing fade entry for this source is not cleared, so Update keeps moving from
            // this new volume toward the old goal.
            audioSource.volume = volume;
            audioSource.pitch = pitch;

            if (audioType == AudioType.Currency || audioType == AudioType.CopperCoins
                || audioType == AudioType.DisappearMonsterdead1 || audioType == AudioType.DisappearMonsterdead2)
            {
                // These four use PlayOneShot so rapid repeats overlap rather than restart, and
                // they play even if the source is already playing.
                audioSource.PlayOneShot(audioSource.clip);
            }
            else if (!audioSource.isPlaying || isRestart)
            {
                // Other types start only if idle or on restart, so repeated calls don't restart a
                // looping sound.
                audioSource.Play();
            }


            //fade music
            if (volume != goalVolume)
            {
                // Play at volume and let Update fade to goalVolume; with the menu music call, 0.5
                // toward 1.
                changingAudioDic[audioSource] = goalVolume;
            }
        }

        return audioSource;
    }

    public void Pause(AudioType audioType)
    {
        AudioSource audioSource = null;
        audioDic.TryGetValue(audioType, out audioSource);

        if (audioSource != null && audioSource.isPlaying)
        {
            // Only sources that were actually playing are recorded, so resuming never starts a
            // source that was idle.
            audioSource.Pause();

            if (!pauseAudio_List.Contains(audioSource))
                pauseAudio_List.Add(audioSource);
        }
    }

    public void PauseAll()
    {
        if (audioDic == null)
            return;
        foreach (AudioSource audioSource in audioDic.Values)
        {
            if (audioSource != null && audioSource.isPlaying)
            {
                audioSource.Pause();

                if (!pauseAudio_List.Contains(audioSource))
                    pauseAudio_List.Add(audioSource);
            }
        }
    }

    public void Resume(AudioType audioType)
    {
        AudioSource audioSource;
        audioDic.TryGetValue(audioType, out audioSource);

        if (pauseAudio_List == null || pauseAudio_List.Count == 0 || audioSource == null)
            return;

        // Sources not paused by Pause or PauseAll are left alone.
        if (pauseAudio_List.Contains(audioSource))
        {
            audioSource.Play();
            pauseAudio_List.Remove(audioSource);
        }
    }

    public void ResumeAll()
    {
        if (pauseAudio_List == null || pauseAudio_List.Count == 0)
            return;

        // Only the source for EnvironmentManager's CurrentAudioType is played again; all other
        // paused sources are cleared from the list without resuming.
        foreach (AudioSource audioSource in pauseAudio_List)
        {
            AudioSource defaultAudioSource = null;
            audioDic.TryGetValue(TSingleton<EnvironmentManager>.Instance.CurrentAudioType, out defaultAudioSource);
            if (audioSource == defaultAudioSource)
            {
                audioSource.Play();
            }
        }

        pauseAudio_List.Clear();
    }

    public static AudioGeneralType GetAudioGeneralType(AudioType audioType)
    {
        AudioGeneralType audioGeneralType = AudioGeneralType.None;

        // Bounds are strict: 157 (SoundEnd) gives None, 201 gives Music.
        if (audioType > AudioType.SoundStart && audioType < AudioType.SoundEnd)
        {
            audioGeneralType = AudioGeneralType.Sound;
        }
        else if (audioType > AudioType.MusicStart && audioType < AudioType.MusicEnd)
        {
            audioGeneralType = AudioGeneralType.Music;
        }

        return audioGeneralType;
    }

    public void SetVolume(AudioType audioType, float newVolume)
    {
        AudioSource audioSource = null;
        audioDic.TryGetValue(audioType, out audioSource);
        if (audioSource != null)
        {
            // Immediate change; a running fade on this source continues from the new value.
            audioSource.volume = newVolume;
        }
    }

    public void SetGoVolume(AudioType audioType, float newVolume)
    {
        AudioSource audioSource = null;
        audioDic.TryGetValue(audioType, out audioSource);
        if (audioSource != null && audioSource.volume != newVolume)
        {
            // Fades at 0.1 per second in Update, so 0.3 to 0.8 takes 5 seconds; no entry is added
            // if the volume already matches.
            changingAudioDic[audioSource] = newVolume;
        }
    }

    public void PlayTouchItemAudio(ItemDefine.ItemType itemType)
    {

    }

    public void BeginLoadResource(AssetBundleOperateState state)
    {

    }
    /// <summary>
    /// Returns false for every message and does nothing else.
    /// </summary>
    public bool OnLoadError(string messg)
    {
        return false;
    }
}
