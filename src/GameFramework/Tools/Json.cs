using System.Numerics;
using LitJson;

namespace GameFramework.Tools
{
    /// <summary>
    /// LitJson wrapper for save data. BigInteger members are written as decimal strings.
    /// </summary>
    public static class Json
    {
        static Json()
        {
            JsonMapper.RegisterExporter<BigInteger>((value, writer) => writer.Write(value.ToString()));
            JsonMapper.RegisterImporter<string, BigInteger>(value => value.GetPowByString());
            JsonMapper.RegisterImporter<int, BigInteger>(value => value);
            JsonMapper.RegisterImporter<long, BigInteger>(value => value);
        }

        public static string ToJson(object obj)
        {
            return JsonMapper.ToJson(obj);
        }

        /// <summary>
        /// Returns default(T) for empty or unreadable text.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            try
            {
                return string.IsNullOrEmpty(json) ? default(T) : JsonMapper.ToObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
