/*
 * Sets up Google Play Games as Unity's Social platform and signs the local user in once at
 * startup. The outcome is exposed through the read-only initialized flag, which the achievement
 * code checks before it reports anything.
 */
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;

public class GPGSManager : MonoBehaviour
{

    public static GPGSManager instance = null;

    private static bool init = false;
    /// <summary>
    /// Stays false until the sign-in callback reports success; a failed attempt leaves it false,
    /// and Initialize runs only from Start.
    /// </summary>
    public static bool initialized
    {
        get
        {
            return init;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = 
            new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();

        // Configuration and activation happen in Awake, so Social calls are already routed to Play
        // Games when Start authenticates.
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();
    }

    private void Start()
    {
        Initialize();
    }

    private static void Initialize()
    {
        Social.localUser.Authenticate(delegate(bool success) {
            init = success;
        });
    }


}
