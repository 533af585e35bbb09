// Stands in for Steamworks.NET's SteamManager: on Awake it starts the Steam stand-in with SteamAPI.Init();
// Initialized is true from then until it is destroyed.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private bool m_bInitialized;

    public static bool Initialized
    {
        get { return s_instance != null && s_instance.m_bInitialized; }
    }

    void Awake()
    {
        s_instance = this;
        m_bInitialized = SteamAPI.Init();
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
