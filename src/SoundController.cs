/*
 * Keeps one persistent audio object that plays looping scene music and event-driven sound effects.
 * Awake sets up the singleton's seven looping music sources, a pool of five effect sources and the
 * clip lookup, then starts music for the scene that is open; Start connects game events to
 * PlaySound or PlayIceSound. Interrupting effects each get one lazily created source per type,
 * while non-interrupting ones rotate through the pool. PlayMusic and ChangeMusic share
 * activeMusicChannel with the FadeIn and FadeOut coroutines. The ice slide loop keeps playing
 * while PlayIceSound keeps refreshing a countdown that Update runs down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundController : MonoBehaviour {

    public static SoundController instance = null;

    public enum SFX_Type {
        Undo,
        LevelClear,
        Collide,
        Move,
        MoveIce,
        StepLand,
        StepWaterDuck,
        StepWaterFox,
        StepWaterBuff,
        MoveWaterDuck,
        StepFractureFox,
        StepFractureBuff,
        StepOffFracture,
        StepTunnel,
        StepPortal,
        ButtonUnlock,
        ButtonClear,
        CursorMoved,
        LevelEnter,
        StarShine
    }
    /// <summary>
    /// Lets the list be filled in the Inspector; a type with several clips gets a random pick each
    /// time it plays.
    /// </summary>
    [System.Serializable]
    public struct NamedSound {
        public SFX_Type type;
        public AudioClip[] sounds;
    }
    public NamedSound[] soundEffects;
    /// <summary>
    /// Built from soundEffects in Awake, so it is empty until then; a lookup of a type with no
    /// entry throws KeyNotFoundException.
    /// </summary>
    public Dictionary<SFX_Type, AudioClip[]> soundEffectsMap;

    /// <summary>
    /// One source per effect type, so replaying a type cuts off its previous clip.
    /// </summary>
    private Dictionary<SFX_Type, AudioSource> sfxChannels = new Dictionary<SFX_Type, AudioSource>(); // interrupt
    private Dictionary<string, AudioSource> musicChannelsMap;
    private AudioSource activeMusicChannel;
    public bool sound_on = true;
    public bool music_on = true;
    /// <summary>
    /// Fixed ring of five sources, so up to five of these sounds can overlap before the oldest is
    /// reused.
    /// </summary>
    private AudioSource[] mapChannels;// no interrupt
    private int mapChannels_i;
    /// <summary>
    /// Shared by all effect types, so the repeat check compares against the last interrupting sound
    /// of any type.
    /// </summary>
    private int last_r;

    public AudioClip mapClip;
    public AudioClip menuClip;
    public AudioClip endingClip;
    public AudioClip levelClipSummer;
    public AudioClip levelClipWinter;
    public AudioClip levelClipAutumn;
    public AudioClip levelClipSpring;

    /// <summary>
    /// Seconds left before the ice loop stops; PlayIceSound sets it and CheckIceSound counts it
    /// down.
    /// </summary>
    private float timer;
    private AudioSource iceChannel;

    private float volume_music = 1f;
    private float volume_effects = 1f;
    /// <summary>
    /// The setter applies the new level at once to every music source, including one that is in the
    /// middle of a fade.
    /// </summary>
    public float Volume_music {
        get {
            return volume_music;
        }
        set {
            volume_music = value;
            foreach (AudioSource aS in musicChannelsMap.Values) {
                aS.volume = value;
            }
        }
    }

    /// <summary>
    /// Only read when an effect starts playing, so sounds already playing keep their old volume.
    /// </summary>
    public float Volume_effects {
        get {
            return volume_effects;
        }

        set {
            volume_effects = value;
        }
    }

    void Awake() {

        // A second copy destroys itself and returns before adding any sources, which leaves the
        // first instance as the only player.
        if (instance == null)
            instance = this;
        else if (instance != this) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // music
        musicChannelsMap = new Dictionary<string, AudioSource>();
        // Adding a key twice throws, so each music key appears exactly once.
        musicChannelsMap.Add("map", gameObject.AddComponent<AudioSource>());
        musicChannelsMap.Add("menu", gameObject.AddComponent<AudioSource>());
        musicChannelsMap.Add("ending", gameObject.AddComponent<AudioSource>());
        musicChannelsMap.Add("level_summer", gameObject.AddComponent<AudioSource>());
        musicChannelsMap.Add("level_winter", gameObject.AddComponent<AudioSource>());
        musicChannelsMap.Add("level_autumn", gameObject.AddComponent<AudioSource>());
        musicChannelsMap.Add("level_spring", gameObject.AddComponent<AudioSource>());
        musicChannelsMap["map"].clip = mapClip;
        musicChannelsMap["menu"].clip = menuClip;
        musicChannelsMap["ending"].clip = endingClip;
        musicChannelsMap["level_summer"].clip = levelClipSummer;
        musicChannelsMap["level_winter"].clip = levelClipWinter;
        musicChannelsMap["level_autumn"].clip = levelClipAutumn;
        musicChannelsMap["level_spring"].clip = levelClipSpring;
        foreach (AudioSource aS in musicChannelsMap.Values) {
            aS.loop = true;
        }
        activeMusicChannel = musicChannelsMap["map"];

        // initialize 5 audiosource for overlapping , no interrupt sounds
        mapChannels = new AudioSource[5];
        for (int i = 0; i < mapChannels.Length; i++) {
            mapChannels[i] = gameObject.AddComponent<AudioSource>();
            mapChannels[i].loop = false;
            mapChannels[i].playOnAwake = false;
        }

        soundEffectsMap = new Dictionary<SFX_Type, AudioClip[]>();
        // A duplicate type in soundEffects makes Add throw and stops the rest of Awake.
        foreach (NamedSound nS in soundEffects)
            soundEffectsMap.Add(nS.type, nS.sounds);
        // Must come after the music map is filled, because PlayMusic looks its channels up by key.
        PlayMusic(SceneManager.GetActiveScene().name);
    }

    public void Start() {

        // These handlers are static events, so they call this instance from any scene for as long
        // as it lives.
        EventsHandler.cbLevelFinished += () => PlaySound(SFX_Type.LevelClear);
        EventsHandler.cbStepFracFox += () => PlaySound(SFX_Type.StepFractureFox);
        EventsHandler.cbStepFracBear += () => PlaySound(SFX_Type.StepFractureFox);
        EventsHandler.cbStepWaterDuck += () => PlaySound(SFX_Type.StepWaterDuck);
        EventsHandler.cbStepWaterFox += () => PlaySound(SFX_Type.StepWaterFox);
        EventsHandler.cbStepWaterBuffallo += () => PlaySound(SFX_Type.StepWaterBuff);
        EventsHandler.cbStepTunnel += () => PlaySound(SFX_Type.StepTunnel);
        EventsHandler.cbUndoMoveFinished += () => PlaySound(SFX_Type.Undo);
        EventsHandler.cbCharactersMoved += () => PlaySound(SFX_Type.Move);
        EventsHandler.cbCharactersCollided += () => PlaySound(SFX_Type.Collide);
        EventsHandler.cbStepOffFracFox += () => PlaySound(SFX_Type.StepOffFracture);
        EventsHandler.cbCursorMoved += () => PlaySound(SFX_Type.CursorMoved, false);
        EventsHandler.cbStepIce += () => PlayIceSound();

    }

    /// <summary>
    /// Does nothing while sound is off; sounds that are already playing are not stopped.
    /// </summary>
    public void PlaySound(SoundController.SFX_Type type, bool interrupt = true) {
        if (!sound_on)
            return;

        if (interrupt) {
            if (!sfxChannels.ContainsKey(type)) {
                sfxChannels.Add(type, gameObject.AddComponent<AudioSource>());
                sfxChannels[type].loop = false;
                sfxChannels[type].playOnAwake = false;
            }

        } else {
            // The pool always plays the first clip; for example, with mapChannels_i at 4, channel
            // 4 plays and the index wraps to 0.
            mapChannels[mapChannels_i].clip = soundEffectsMap[type][0];
            mapChannels[mapChannels_i].volume = volume_effects;
            mapChannels[mapChannels_i].Play();
            mapChannels_i++;
            if (mapChannels_i >= mapChannels.Length) // loop over the channels
                mapChannels_i = 0;
            return;
        }

        AudioClip[] clips = soundEffectsMap[type];
        int r = Random.Range(0, clips.Length);

        // unique sound
        if (clips.Length > 4) {
            while (r == last_r) {
                r = Random.Range(0, clips.Length);
            }
        }
        last_r = r;

        sfxChannels[type].clip = clips[r];
        sfxChannels[type].volume = volume_effects;
        sfxChannels[type].Play();
    }

    public void PlayMusic(string sceneName) {
        // Cancels any fade or ChangeMusic still running, so two coroutines cannot drive
        // activeMusicChannel at once.
        StopAllCoroutines();

        switch (sceneName) {
            case "LevelSelect":
                activeMusicChannel = musicChannelsMap["map"];
                break;
            case "Menu":
                activeMusicChannel = musicChannelsMap["menu"];
                break;
            case "EndingScene":
                activeMusicChannel = musicChannelsMap["ending"];
                break;
            case "Level":
                // The season of the current level picks the track; a season with no case here
                // keeps the previous channel.
                switch (FieldsData.instance.fieldList[PlayerData.currentLevel].season) {
                    case Season.Summer:
                        activeMusicChannel = musicChannelsMap["level_summer"];
                        if (PlayerData.currentLevel == 55) { // last level of summer season uses spring music! hehe
                            activeMusicChannel = musicChannelsMap["level_spring"];
                        }
                        break;
                    case Season.Autumn:
                        activeMusicChannel = musicChannelsMap["level_autumn"];
                        break;
                    case Season.Winter:
                        activeMusicChannel = musicChannelsMap["level_winter"];
                        break;
                    case Season.Spring:
                        activeMusicChannel = musicChannelsMap["level_spring"];
                        break;
                }
                break;
            default:
                // Unknown scenes pause the old track and leave music silent.
                if (activeMusicChannel != null)
                    activeMusicChannel.Pause();
                activeMusicChannel = null;
                break;
        }
        if (activeMusicChannel != null) {
            // Starting at zero lets FadeIn raise the volume without an audible jump when Play
            // begins.
            activeMusicChannel.volume = 0;
            StartCoroutine(FadeIn());
            activeMusicChannel.Play();
        }

    }
    /// <summary>
    /// Starts the new source while FadeOut lowers the old active channel over a speed of 4, and
    /// only then makes the new source active.
    /// </summary>
    public IEnumerator ChangeMusic(AudioSource audioSource) {

        // Phone and tablet (the Android builds) follow the music volume; PC follows the music toggle.
        if (DeviceChange.device != Device.PC) {
            audioSource.volume = Volume_music;
        } else {
            audioSource.mute = !music_on;
        }
        audioSource.Play();
        // FadeOut ends by pausing the old channel.
        yield return FadeOut(4);
        activeMusicChannel = audioSource;
    }
    public void StopMusic() {
        StartCoroutine(FadeOut(-1));
    }
    /// <summary>
    /// i grows by deltaTime/1.5 each step, so the volume ramps from 0 to volume_music over about
    /// 1.5 seconds.
    /// </summary>
    public IEnumerator FadeIn() {
        float i = 0f;//start at 0 go to 1
        float speed = 1.5f;
        activeMusicChannel.volume = 0;
        if (activeMusicChannel == null)
            yield break;

        while (i < 1) {
            activeMusicChannel.volume = volume_music * i;
            i += Time.deltaTime / speed;
            yield return new WaitForFixedUpdate();
        }
        activeMusicChannel.volume = volume_music;
    }

    public void ToggleSound(bool isOn) {
        sound_on = isOn;
    }
    /// <summary>
    /// Mutes rather than stops, so tracks keep their position and carry on when music is turned
    /// back on.
    /// </summary>
    public void ToggleMusic(bool isOn) {
        music_on = isOn;
        foreach (AudioSource aS in musicChannelsMap.Values) {
            aS.mute = !isOn;
        }
    }
    /// <summary>
    /// A speed of zero or less falls back to the navigation fade speed; speed is how long, in
    /// accumulated deltaTime, the drop from full volume takes.
    /// </summary>
    public IEnumerator FadeOut(float speed = -1) {
        float i = 1;
        if (speed <= 0)
            speed = NavigationController.instance.fadeSpeed;
        if (activeMusicChannel == null)
            yield break;

        while (i > 0) {
            activeMusicChannel.volume = volume_music * i;
            i -= Time.deltaTime / speed;
            yield return new WaitForFixedUpdate();
        }
        // The channel is paused, not stopped, and left at volume 0.
        activeMusicChannel.Pause();
        activeMusicChannel.volume = 0;
    }

    void Update() {
        CheckIceSound();
    }

    public void PlayIceSound() {
        if (!sound_on)
            return;

        SFX_Type type = SFX_Type.MoveIce;
        if (!sfxChannels.ContainsKey(SFX_Type.MoveIce)) {
            // Created once and kept in iceChannel so that Update can stop it; it is registered
            // under MoveIce like the other effect channels.
            iceChannel = gameObject.AddComponent<AudioSource>();
            sfxChannels.Add(type, iceChannel);
            sfxChannels[type].loop = true;
            sfxChannels[type].playOnAwake = false;
            AudioClip[] clips = soundEffectsMap[type];
            sfxChannels[type].clip = clips[0];
        }

        // Each ice event restarts the countdown at one turn's length; for example, turnSpeed 4
        // gives 0.25 seconds, so the loop continues while ice steps arrive faster than that.
        timer = 1 / CharacterManager.turnSpeed;
        // Play is only called when the source is silent, so a loop already running is not
        // restarted.
        if (!sfxChannels[type].isPlaying) {
            sfxChannels[type].volume = volume_effects;
            sfxChannels[type].Play();
        }
    }

    private void CheckIceSound() {
        if (iceChannel == null) {
            return;
        }

        // A stopped source skips the countdown, and timer keeps its last value until PlayIceSound
        // sets it again.
        if (!iceChannel.isPlaying) {
            return;
        }

        if (timer <= 0) {
            iceChannel.Stop();
            timer = 0;
        } else {
            timer -= Time.deltaTime;
        }
    }
}
