// Stand-in for TigerForge's Easy File Save (not the real one): keeps what was added under one name in a JSON
// file under Application.persistentDataPath, and reads it back. A list of engine objects is kept as their names
// and read back as the scene's objects of that type with those names, inactive ones included.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace TigerForge
{
    public class EasyFileSave
    {
        private readonly string fileName;
        private Dictionary<string, JsonElement> data = new Dictionary<string, JsonElement>();

        public EasyFileSave(string name) => fileName = name + ".json";

        private string FilePath => Path.Combine(Application.persistentDataPath, fileName);

        public void Add(string key, object value)
        {
            if (value is Vector3 v) value = new[] { v.x, v.y, v.z };
            else if (value is IEnumerable list && !(value is string)) value = list.Cast<Object>().Select(obj => obj.name).ToList();
            data[key] = JsonSerializer.SerializeToElement(value);
        }

        public void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }

        public bool Load()
        {
            if (!File.Exists(FilePath)) return false;
            data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
            return true;
        }

        public float GetFloat(string key) => data[key].GetSingle();
        public int GetInt(string key) => (int)data[key].GetDouble();
        public bool GetBool(string key) => data[key].GetBoolean();

        public Vector3 GetUnityVector3(string key)
        {
            float[] v = data[key].Deserialize<float[]>();
            return new Vector3(v[0], v[1], v[2]);
        }

        public List<T> GetList<T>(string key) where T : Object
        {
            List<T> found = new List<T>();
            foreach (string name in data[key].Deserialize<List<string>>())
            {
                T match = PlayerLoop.objects.SelectMany(obj => obj.components.Cast<Object>().Prepend(obj)).OfType<T>()
                    .FirstOrDefault(obj => obj.name == name && !found.Contains(obj));
                if (match != null) found.Add(match);
            }
            return found;
        }
    }
}
