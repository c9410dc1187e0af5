// Stand-in for the studio's DD SDK (namespace DD), written from what the game's scripts call:
// events, scene push/pop, screen positions, the music switch, resources, layers and the log.
// Sound is a device: nothing plays, the name is logged. The services (analytics, share, social
// pages, more apps, review, ads, billing) are plain stand-ins that log what they were asked;
// billing answers unpaid unless a test's own call sets it to paid.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DD
{
    public static class DDEvent
    {
        class Listener
        {
            public object owner;
            public object eventType;
            public Action<object> callback;
        }

        static readonly List<Listener> listeners = new List<Listener>();

        static bool Gone(object owner)
        {
            UnityEngine.Object o = owner as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        public static void AddListener(object owner, object eventType, Action<object> callback)
        {
            listeners.Add(new Listener { owner = owner, eventType = eventType, callback = callback });
        }

        /// <summary>Calls every listener of that type whose owner still exists.</summary>
        public static void SendEvent(object eventType, object data)
        {
            listeners.RemoveAll(l => Gone(l.owner));
            foreach (Listener l in listeners.ToArray())
            {
                if (l.eventType.Equals(eventType) && !Gone(l.owner))
                    l.callback(data);
            }
        }

        internal static void Reset() { listeners.Clear(); }
    }

    public static class DDLoadLevel
    {
        public static void PushScene(string name)
        {
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }

        /// <summary>Unloads the count scenes loaded last.</summary>
        public static void PopScene(int count)
        {
            for (int i = 0; i < count && SceneManager.loaded.Count > 1; i++)
                Host.UnloadScene(SceneManager.loaded[SceneManager.loaded.Count - 1]);
        }
    }

    public static class DDPositionAt
    {
        /// <summary>The UI local position of a point given as fractions of the screen; 0.5, 0.5 is the centre.</summary>
        public static Vector3 getPositionAt(float x, float y, bool ui)
        {
            return new Vector3((x - 0.5f) * Screen.width, (y - 0.5f) * Screen.height, 0);
        }
    }

    public static class DDPool
    {
        public static bool GetMusicEnabled() { return PlayerPrefs.GetInt("DDPool_music", 1) == 1; }

        public static void SetMusicEnabled(bool enabled) { PlayerPrefs.SetInt("DDPool_music", enabled ? 1 : 0); }

        public static void PlayMusic(string name, bool loop, bool restart)
        {
            if (GetMusicEnabled())
                Debug.Log("[DDPool] music " + name);
        }

        public static void PlaySound(string name)
        {
            Debug.Log("[DDPool] sound " + name);
        }
    }

    public static class DDResourcesDD
    {
        public static T Load<T>(string name) where T : UnityEngine.Object
        {
            return Resources.Load<T>(name);
        }
    }

    public static class DDLayerMask
    {
        /// <summary>Sets the layer on the object and all its children.</summary>
        public static void SetGameObjectLayerForCreateGameObject(GameObject go, Enum layer)
        {
            go.layer = Convert.ToInt32(layer);
            for (int i = 0; i < go.transform.childCount; i++)
                SetGameObjectLayerForCreateGameObject(go.transform.GetChild(i).gameObject, layer);
        }
    }

    public static class DDLog
    {
        public static void Log(params object[] args) { Debug.Log(string.Join(" ", args)); }
        public static void LogError(params object[] args) { Debug.LogError(string.Join(" ", args)); }
    }

    public static class DDAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("[DDAnalytics] " + name); }
    }

    public static class DDShare
    {
        public static void DoShareNative(string text) { Debug.Log("[DDShare] " + text); }
    }

    public static class DDFacebook
    {
        public static void OpenFacebookPage() { Debug.Log("[DDFacebook] open page"); }
    }

    public static class DDTwiter
    {
        public static void OpenTwitterPage() { Debug.Log("[DDTwiter] open page"); }
    }

    public static class DDMoreApps
    {
        public static void Open() { Debug.Log("[DDMoreApps] open"); }
    }

    public static class DDReview
    {
        public static void Review评论评星() { Debug.Log("[DDReview] review"); }
    }

    /// <summary>Rewarded ads are reported as watched; removing ads is recorded.</summary>
    public class DDAd
    {
        public static DDAd sInstance = new DDAd();

        public bool noAds { get; private set; }

        public void RewardAdShow(Action<bool> callback)
        {
            Debug.Log("[DDAd] rewarded ad watched");
            callback(true);
        }

        public void SetBuyNoADSuccess()
        {
            noAds = true;
            Debug.Log("[DDAd] ads removed");
        }
    }

    /// <summary>Billing: every purchase answers unpaid unless a test's own call has set paid.</summary>
    public class DDIap
    {
        public static DDIap sInstance = new DDIap();

        bool paid;

        /// <summary>For tests only: the next purchases answer paid.</summary>
        public void SetPaidForTest(bool paid) { this.paid = paid; }

        public void Buy(string itemId, Action<string, string> callback)
        {
            Debug.Log("[DDIap] buy " + itemId);
            callback(itemId, paid ? null : "Purchase of " + itemId + " failed: not paid.");
        }
    }
}
