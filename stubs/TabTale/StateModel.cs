// Stand-in for the TabTale framework (not rebuilt): saved state, kept as JSON named after the state in the persistent-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace TabTale
{
    public interface IStateData
    {
        string GetStateName();
        string ToLogString();
        IStateData Clone();
    }

    // Read on creation from <Application.persistentDataPath>/<state name>.json (fresh data when absent), written on Save().
    public class StateModel<T> where T : class, IStateData, new()
    {
        protected T _data;

        public StateModel()
        {
            _data = Load();
        }

        protected string FilePath { get { return Path.Combine(Application.persistentDataPath, new T().GetStateName() + ".json"); } }

        T Load()
        {
            string path = FilePath;
            if (!File.Exists(path)) return new T();
            try { return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Settings) ?? new T(); }
            catch (Exception e)
            {
                Debug.LogWarning("StateModel: cannot read " + path + ", starting fresh: " + e.Message);
                return new T();
            }
        }

        protected void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(_data, Formatting.Indented, Settings));
        }

        public void PublicSave() { Save(); }

        // Lists read from the file replace the defaults instead of adding to them; engine values keep only their fields.
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new FieldsOfEngineTypes()
        };
    }

    class FieldsOfEngineTypes : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            if (objectType.Namespace == null || !objectType.Namespace.StartsWith("UnityEngine")) return base.GetSerializableMembers(objectType);
            return new List<MemberInfo>(objectType.GetFields(BindingFlags.Instance | BindingFlags.Public));
        }
    }
}
