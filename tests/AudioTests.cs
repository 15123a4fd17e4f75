/*
 * Checks the game's sound through the Play helpers: each test calls Start, drives the game by
 * raising event callbacks, setting SoundController members or advancing time with Seconds, then
 * inspects audio sources by clip name. The music tests cover the fade-in, volume and mute
 * settings, a scene without music and the crossfade that behaves differently on PC and phone. The
 * effect tests cover one channel per event type, a five-channel cursor pool, the ice loop's
 * timeout and the sound switch.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class AudioTests {
	[Fact]
	public void MapMusicFadesInAndFollowsVolumeAndMute() {
		Start();
		AudioSource map = Playing("map");
		// Just after Start the map track is at most 0.1 and after two seconds at 1, so it fades in
		// within that time.
		Assert.InRange(map.volume, 0, 0.1f);
		Seconds(2);
		Assert.Equal(1, map.volume);
		SoundController.instance.Volume_music = 0.5f;
		// Only looping sources must follow the music volume; other sources are not checked.
		Assert.All(Sources.Where(a => a.loop), a => Assert.Equal(0.5f, a.volume));
		SoundController.instance.ToggleMusic(false);
		Assert.True(map.mute);
	}

	[Fact]
	public void UnknownSceneLeavesMusicSilent() {
		Start();
		NavigationController.instance.GoToScene("Credits");
		Seconds(2);
		Assert.Equal("Credits", Scene);
		// No source plays two seconds after reaching Credits, so the map music is stopped rather
		// than kept.
		Assert.DoesNotContain(Sources, a => a.isPlaying);
		Start();
		SoundController.instance.PlayMusic("Credits");
		SoundController.instance.PlayMusic("Credits");
		Assert.DoesNotContain(Sources, a => a.isPlaying);
	}

	[Fact]
	public void ChangeMusicMutesByMusicOnPcAndSetsVolumeOnPhone() {
		Start();
		SoundController sound = SoundController.instance;
		AudioSource map = Playing("map"), next = Sources.First(a => a.clip.name == "menu");
		sound.ToggleSound(false);
		sound.StartCoroutine(sound.ChangeMusic(next));
		// With sound off, the new track on PC still starts unmuted, and the old one has stopped by
		// 4.1 seconds.
		Assert.True(next.isPlaying && !next.mute);
		Seconds(4.1f);
		Assert.False(map.isPlaying);
		Start(device: "phone");
		sound = SoundController.instance;
		next = Sources.First(a => a.clip.name == "menu");
		sound.Volume_music = 0.3f;
		sound.ToggleSound(false);
		sound.StartCoroutine(sound.ChangeMusic(next));
		Assert.False(next.mute);
		// On phone the new track takes the music volume, 0.3, instead of relying on mute.
		Assert.Equal(0.3f, next.volume);
	}

	[Fact]
	public void EventsPlayTheirTypeOnItsOwnChannel() {
		Start();
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCharactersCollided);
		AudioSource collide = Playing("Collide");
		string last = collide.clip.name;
		for (int i = 0; i < 50; i++) {
			EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCharactersCollided);
			// Every collision must pick a clip other than the one before, fifty times over, and
			// all of them play on the single Collide source checked below.
			Assert.NotEqual(last, collide.clip.name);
			last = collide.clip.name;
		}
		Assert.Single(Sources, a => a.clip != null && a.clip.name.StartsWith("Collide"));
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbStepFracBear);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbStepWaterBuffallo);
		Assert.NotNull(Playing("StepFractureFox"));
		Assert.NotNull(Playing("StepWaterBuff"));
	}

	[Fact]
	public void CursorSoundUsesPoolOfFiveChannels() {
		Start();
		for (int i = 0; i < 6; i++)
			EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCursorMoved);
		// Six cursor moves leave exactly five sources playing, so the sixth reuses a busy channel.
		Assert.Equal(5, Sources.Count(a => a.isPlaying && a.clip.name == "CursorMoved1"));
	}

	[Fact]
	public void IceLoopStopsOneTurnAfterLastStep() {
		Start();
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbStepIce);
		AudioSource ice = Playing("MoveIce");
		Assert.True(ice.loop);
		Seconds(0.2f);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbStepIce);
		Seconds(0.2f);
		Assert.True(ice.isPlaying);
		Seconds(0.1f);
		// Steps 0.2 s apart keep the loop going, and 0.3 s after the last step it has stopped, so
		// the timeout falls between 0.2 and 0.3 s.
		Assert.False(ice.isPlaying);
	}

	[Fact]
	public void SoundOffSilencesEffects() {
		Start();
		SoundController.instance.ToggleSound(false);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCharactersCollided);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbCursorMoved);
		EventsHandler.Invoke_Empty_Callback(EventsHandler.cbStepIce);
		// The map music from Start already plays, so one playing source means none of the three
		// effects started.
		Assert.Single(Sources, a => a.isPlaying);
	}
}
