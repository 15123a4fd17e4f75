/*
 * Turns saved level progress and animal collisions into achievement reports through Unity's Social
 * API. One persistent instance subscribes to EventsHandler's level-finished and collision events.
 * Each handler first checks GPGSManager.initialized. The level handler then starts a coroutine
 * that counts cleared levels in fixed index ranges and reports each count as a percentage, while
 * the collision handler reports its achievement as complete at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;

public class GPGSAchievements : MonoBehaviour
{

    /// <summary>
    /// Holds the first instance to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static GPGSAchievements instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            // Returning here keeps a duplicate that is being removed from also being marked
            // persistent.
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    

    // Use this for initialization
    void Start()
    {
        EventsHandler.cbLevelFinished += OnLevelEnded;
        EventsHandler.cbCharactersCollided += OnAnimalCollision;
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static events from calling handlers on a destroyed object.
        EventsHandler.cbLevelFinished -= OnLevelEnded;
        EventsHandler.cbCharactersCollided -= OnAnimalCollision;
    }

    public IEnumerator EvaluateLevelAchievements()
    {
        // Repeats the caller's check, so the coroutine also reports nothing before sign-in when it
        // is started directly.
        if(GPGSManager.initialized == false){
            yield break;
        }

        // Defers the reads below past the next physics step and the end of the frame, so level
        // state changed later in the triggering frame is included.
        yield return new WaitForFixedUpdate();
        yield return new WaitForEndOfFrame();

		//progress as a percentage
        int summerCount = 0;
		// Levels 0 to 21, 22 levels in all, form this group.
		for(int i = 0; i < 22; i++){
			if (FieldsData.playerData.IsLevelCleared (i)) {
				summerCount += 1;
			}
		}

        if(summerCount == 22)
        {
            Social.ReportProgress("ACHIEVEMENT_SUMMER_ID", 100, delegate(bool success) {
                Debug.Log("achievement_summer :: " + success);
            });
        }
        else
        {
            // The 100d keeps the division in floating point, so 11 cleared levels give 11 * 100 /
            // 22 = 50.0 rather than a truncated integer result.
            Social.ReportProgress("ACHIEVEMENT_SUMMER_ID", summerCount * 100d / 22, delegate (bool success) {
            });
        }

        int winterCount = 0;
		for(int i = 22; i < 39; i++){
			if (FieldsData.playerData.IsLevelCleared (i)) {
				winterCount += 1;
			}
		}

        if (winterCount == 17)
        {
            Social.ReportProgress("ACHIEVEMENT_WINTER_ID", 100, delegate (bool success) {
            });
        }
        else
        {
            Social.ReportProgress("ACHIEVEMENT_WINTER_ID", winterCount * 100d / 17, delegate (bool success) {
            });
        }

        int autumn_Count = 0;
        // Levels 39 to 54, 16 levels; level 55 falls outside all three seasonal ranges.
        for (int i = 39; i < 55; i++)
        {
            if (FieldsData.playerData.IsLevelCleared(i))
            {
                autumn_Count += 1;
            }
        }

        if (autumn_Count == 16)
        {
            Social.ReportProgress("ACHIEVEMENT_AUTUMN_ID", 100, delegate (bool success) {
            });
        }
        else
        {
            Social.ReportProgress("ACHIEVEMENT_AUTUMN_ID", autumn_Count * 100d / 16, delegate (bool success) {
            });
        }

        int allCount = 0;
        // Covers levels 0 through 55, so this total includes level 55 on top of the three seasonal
        // groups.
        for (int i = 0; i < 56; i++)
        {
            if (FieldsData.playerData.IsLevelCleared(i))
            {
                allCount += 1;
            }
        }

        if (allCount == 56)
        {
            Social.ReportProgress("ACHIEVEMENT_ALL_SEASONS_ID", 100, delegate (bool success) {
            });
        }
        else
        {
            Social.ReportProgress("ACHIEVEMENT_ALL_SEASONS_ID", allCount * 100d / 56, delegate (bool success) {
            });
        }

        // Only level 55 decides this achievement, and nothing is reported while it is uncleared.
        bool completed = FieldsData.playerData.IsLevelCleared(55);

        if (completed)
        {
            Social.ReportProgress("ACHIEVEMENT_ENDING_ID", 100, delegate (bool success) {
            });
        }
    }

    public void EvaluateCollisionAchievements()
    {
        // Reports full completion on every call; no count or condition is checked here.
        Social.ReportProgress("ACHIEVEMENT_ANIMALS_ID", 100, delegate (bool success) {
        });
    }


    public void OnLevelEnded()
    {
        Debug.Log("EvaluateCollisionAchievements");
        // Before sign-in succeeds, the event is logged and dropped, and nothing is kept to report
        // later.
        if (!GPGSManager.initialized)
        {
            Debug.Log("GPGSManager is not initialized");
            return;
        }

        StartCoroutine(EvaluateLevelAchievements());
    }
    
    public void OnAnimalCollision()
    {
        Debug.Log("EvaluateCollisionAchievements");
        if (!GPGSManager.initialized)
        {
            Debug.Log("GPGSManager is not initialized");
            return;
        }

        EvaluateCollisionAchievements();
    }
}
