// Stand-in for LitJson's JsonMapper: maps JSON text onto objects through System.Text.Json.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        private static readonly JsonSerializerOptions s_Options = CreateOptions();

        public static T ToObject<T>(string json)
        {
            // Malformed text throws System.Text.Json.JsonException here, not LitJson's own
            // JsonException.
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        private static JsonSerializerOptions CreateOptions()
        {
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.IncludeFields = true;
            options.Converters.Add(new DateTimeConverter());
            options.Converters.Add(new InterfaceConverter());
            return options;
        }

        // a value typed by the game's own interface is read as the one class of the game that implements it
        private class InterfaceConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type t)
            {
                return t.IsInterface && !t.IsGenericType && t.Namespace == null && Implementation(t) != null;
            }

            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(As<>).MakeGenericType(t), Implementation(t));
            }

            private static Type Implementation(Type t)
            {
                Type[] found = Array.FindAll(t.Assembly.GetTypes(), c => c.IsClass && !c.IsAbstract && t.IsAssignableFrom(c));
                return found.Length == 1 ? found[0] : null;
            }

            private class As<T> : JsonConverter<T>
            {
                private readonly Type m_Impl;
                public As(Type impl) { m_Impl = impl; }

                public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
                {
                    return (T)JsonSerializer.Deserialize(ref reader, m_Impl, options);
                }

                public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
                {
                    JsonSerializer.Serialize(writer, value, m_Impl, options);
                }
            }
        }

        // LitJson reads dates from any string that DateTime can parse, not only ISO 8601.
        private class DateTimeConverter : JsonConverter<DateTime>
        {
            public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return DateTime.Parse(reader.GetString(), CultureInfo.InvariantCulture);
            }

            public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value.ToString("o", CultureInfo.InvariantCulture));
            }
        }
    }
}
