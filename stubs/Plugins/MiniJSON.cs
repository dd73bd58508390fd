// Stands in for MiniJSON (Json.Deserialize/Serialize with MiniJSON's object model), handing the parsing and writing to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string,object>, arrays List<object>, numbers long or double; bad text gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
				return Plain(JToken.ReadFrom(reader));
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Plain(p.Value);
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken t in token) list.Add(Plain(t));
					return list;
				case JTokenType.Integer:
					return (long)token;
				case JTokenType.Float:
					return (double)token;
				default:
					return ((JValue)token).Value;
			}
		}

		// Dictionaries (any IDictionary), lists, strings, numbers, bools and null.
		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}
