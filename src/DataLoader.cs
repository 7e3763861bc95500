/*
 * Keeps session-wide game data and survives scene loads. It spawns the debug console prefab once
 * and lazily loads and caches the store id, game settings, service data and version string from
 * Resources, along with the user's saved progress. Each property loads on first read; a missing
 * asset is not cached, so later reads try again. Progress is written back only when
 * SaveUserProgress is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class DataLoader : Singleton<DataLoader>
{
    public GameObject ConsoleGUIPrefab;

    public bool PlayerUndead;

    private GameObject m_console;

    private AppStore m_appStore = AppStore.NotSpecified;

    public AppStore AppStore
    {
        get
        {
            // On iPhone the store is always Apple; elsewhere the store text asset is read once,
            // and its text must exactly name an AppStore member, since Enum.Parse throws
            // otherwise.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                m_appStore = AppStore.AppleAppStore;
            }
            else if (m_appStore == AppStore.NotSpecified)
            {
                var store = Resources.Load<TextAsset>(NAMES.PREFAB_APP_STORE);
                if (null == store)
                {
                    return AppStore.NotSpecified;
                }

                m_appStore = (AppStore)Enum.Parse(typeof(AppStore), store.text);
            }

            return m_appStore;
        }
    }

    private GarlevanData m_garlevanData;

    public GarlevanData GarlevanData
    {
        get { return m_garlevanData ?? (m_garlevanData = Resources.Load<GarlevanData>(NAMES.PREFAB_GARLEVAN_DATA)); }
    }

    private GameSettings m_gameSettings;

    public GameSettings GameSettings
    {
        get { return m_gameSettings ?? (m_gameSettings = Resources.Load<GameSettings>(NAMES.PREFAB_GAME_SETTINGS)); }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Spawns only when a prefab is assigned and no console was spawned yet.
        if (null == m_console && null != ConsoleGUIPrefab)
        {
            m_console = Instantiate(ConsoleGUIPrefab);
        }
    }

    protected override void OnDestroy()
    {
        if (null != m_console)
        {
            Destroy(m_console);
            m_console = null;
        }

        // Dropping the cached progress means a later read of UserProgress loads it again from
        // storage.
        m_userProgress = null;
        base.OnDestroy();
    }

    private UserProgress m_userProgress;

    public UserProgress UserProgress
    {
        get
        {
            if (null == m_userProgress)
            {
                m_userProgress = UserProfileUtils.Load<UserProgress>(NAMES.KEY_USER_PROGRESS);

                // A profile with no levels gets the default five: Egypt and France start unlocked,
                // the others need 100, 200 and 250, and the current level is set to Egypt. The
                // getter does not save this seed.
                if (null == m_userProgress.GameLevels || m_userProgress.GameLevels.Count == 0)
                { // create new
                    m_userProgress.GameLevels = new List<GameLevel>
                    {
                        new GameLevel{Type = eLevelType.EgyptLevel, UnlockRequirements = 50, Unlocked = true, CollectableNameID = "collectable_name_egypt"},
                        new GameLevel{Type = eLevelType.JapanLevel, UnlockRequirements = 100, CollectableNameID = "collectable_name_japan"},
                        new GameLevel{Type = eLevelType.FranceLevel, Unlocked = true,UnlockRequirements = 150, CollectableNameID = "collectable_name_france"},
                        new GameLevel{Type = eLevelType.ItalyLevel, UnlockRequirements = 200, CollectableNameID = "collectable_name_italy"},
                        new GameLevel{Type = eLevelType.BritainLevel, UnlockRequirements = 250, CollectableNameID = "collectable_name_britain"},
                    };
                    m_userProgress.LevelCurrent = m_userProgress.GameLevels[0];
                }
            }

            return m_userProgress;
        }

        set { m_userProgress = value; }
    }

    private string m_version;

    public string Version
    {
        get
        {
            if (null == m_version)
            {
                var json = Resources.Load<TextAsset>(NAMES.PREFAB_GAME_VERSION);
                if (null == json)
                {
                    // Returned without caching, so a later read retries the load.
                    return string.Empty;
                }

                var version = JsonUtility.FromJson<BuildVersion>(json.text).ToString();
                // The prefix is stored with the cached value, so later reads return the full
                // string unchanged.
                m_version = "ver." + version;
            }

            return m_version;
        }
    }

    public void SaveUserProgress(UserProgress progress = null)
    {
        // With no argument it saves the cached progress, loading or seeding it first if nothing
        // has been read yet.
        UserProfileUtils.Save<UserProgress>(null == progress ? UserProgress : progress, NAMES.KEY_USER_PROGRESS);
    }
}
