// Stand-in for Google Play Games (not its code): no sign-in service is reached. Sign-in succeeds
// unless signInSucceeds is set false; reported progress is kept per achievement and logged.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static PlayGamesPlatform Instance { get; private set; }
		public static bool signInSucceeds = true;
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;

		public void Authenticate(Action<bool> callback) => callback(signInSucceeds);

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			this.progress[achievementID] = progress;
			Debug.Log("achievement " + achievementID + " " + progress.ToString("0.#"));
			callback(true);
		}
	}
}
