using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace com.think.data.cache.player
{
    public enum Property
    {
        money,
        gold,
        SilverIngot,
        vipLvl
    }

    public interface PlayerPropertyUpdater
    {
        void UpdatePlayerProperty(Property p, object value);
    }

    /// <summary>
    /// The player's properties, as the server last sent them, and the views that follow each one.
    /// </summary>
    public class PlayerManager
    {
        public static readonly PlayerManager instance = new PlayerManager();

        private Dictionary<Property, object> properties = new Dictionary<Property, object>();
        private List<KeyValuePair<Property, PlayerPropertyUpdater>> updaters = new List<KeyValuePair<Property, PlayerPropertyUpdater>>();

        public void Regist(Property p, PlayerPropertyUpdater updater, bool updateNow)
        {
            updaters.Add(new KeyValuePair<Property, PlayerPropertyUpdater>(p, updater));
            if (updateNow)
            {
                updater.UpdatePlayerProperty(p, GetProperty(p));
            }
        }

        public void Unregist(Property p, PlayerPropertyUpdater updater)
        {
            updaters.Remove(new KeyValuePair<Property, PlayerPropertyUpdater>(p, updater));
        }

        public object GetProperty(Property p)
        {
            object value;
            properties.TryGetValue(p, out value);
            return value;
        }

        public void SetProperty(Property p, object value)
        {
            properties[p] = value;
            foreach (KeyValuePair<Property, PlayerPropertyUpdater> updater in updaters.ToArray())
            {
                if (updater.Key == p)
                {
                    updater.Value.UpdatePlayerProperty(p, value);
                }
            }
        }
    }
}

namespace com.think.data.MixedRule
{
    public class MixedRuleManager
    {
        public static readonly MixedRuleManager instance = new MixedRuleManager();

        private Dictionary<string, string> contents;

        /// <summary>
        /// The content of that rule in the data file MixedRule, read once; null when there is none.
        /// </summary>
        public string GetContentById(int id)
        {
            if (contents == null)
            {
                contents = JsonMapper.ToObject<Dictionary<string, string>>(SceneManager.Instance.versionController.loadText("MixedRule"));
            }
            string content;
            contents.TryGetValue(id.ToString(), out content);
            return content;
        }
    }
}

namespace com.think.manager.chat
{
    public class ChatManager
    {
        public static readonly ChatManager instance = new ChatManager();

        /// <summary>
        /// Each friend's chat log by the friend's id, as the chat screens fill it.
        /// </summary>
        public Dictionary<int, List<string>> friendChatLogs = new Dictionary<int, List<string>>();

        public void AllFriendChatLogSave()
        {
            foreach (KeyValuePair<int, List<string>> log in friendChatLogs)
            {
                File.WriteAllLines(Path.Combine(Application.persistentDataPath, "chat_" + log.Key + ".txt"), log.Value);
            }
        }
    }
}
