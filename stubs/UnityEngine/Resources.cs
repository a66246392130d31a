// Stand-in for Unity's Resources folder: first the objects the host registered under a path
// (prefabs), else Resources/<path>.json beside the game, read into the ScriptableObject named by
// its "type". Art (sprites, clips, textures) has no data here and stays null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            if (EngineHost.resources.TryGetValue(path, out Object loaded)) return loaded;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                Object asset = ReadAsset(document.RootElement, Path.GetFileName(path));
                EngineHost.resources[path] = asset;
                return asset;
            }
        }

        private static Object ReadAsset(JsonElement json, string name)
        {
            string typeName = json.GetProperty("type").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .First(t => (t.Name == typeName || t.FullName == typeName) && typeof(ScriptableObject).IsAssignableFrom(t));
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            asset.name = name;
            Fill(asset, json);
            return asset;
        }

        private static void Fill(object target, JsonElement json)
        {
            List<FieldInfo> fields = EngineHost.SerializedFields(target.GetType()).ToList();
            foreach (JsonProperty member in json.EnumerateObject())
            {
                if (member.Name == "type") continue;
                // A JSON member with no matching serialized field throws here; Unity's serializer
                // skips data it has no field for.
                FieldInfo field = fields.FirstOrDefault(f => f.Name == member.Name)
                    ?? throw new InvalidDataException(target.GetType().Name + " has no serialized field " + member.Name);
                field.SetValue(target, Read(member.Value, field.FieldType));
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(float)) return json.GetSingle();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type == typeof(Color)) return new Color(Get(json, "r"), Get(json, "g"), Get(json, "b"), json.TryGetProperty("a", out _) ? Get(json, "a") : 1f);
            if (type == typeof(Vector2)) return new Vector2(Get(json, "x"), Get(json, "y"));
            if (type == typeof(Vector3)) return new Vector3(Get(json, "x"), Get(json, "y"), Get(json, "z"));
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                JsonElement[] items = json.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], element), i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
                return json.ValueKind == JsonValueKind.String ? Load(json.GetString()) : ReadAsset(json, "");
            object value = Activator.CreateInstance(type, true);
            EngineHost.ApplyDefaults(value);
            Fill(value, json);
            return value;
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static float Get(JsonElement json, string name) { return json.TryGetProperty(name, out JsonElement v) ? v.GetSingle() : 0f; }
    }
}
