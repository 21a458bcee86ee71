/*
 * Base for LitJson-mapped types: Parse builds a subclass from JSON text, and ToJson serializes the
 * instance.
 */
using LitJson;
using UnityEngine;

public abstract class JsonObject
{
    // static
    public const string Empty = "{}";
    public static T Parse<T>(string json) where T : JsonObject
    {
        return LitJson.JsonMapper.ToObject<T>(json);
    }

    // instance
    public string ToJson()
    {
        return JsonMapper.ToJson(this);
    }
}
