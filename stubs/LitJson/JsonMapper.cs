// Stands in for LitJson's JsonMapper (namespace LitJson): hands on to Newtonsoft.Json, with public fields and
// properties, enums as numbers, and lists and dictionaries read into fresh objects, as LitJson does.
using Newtonsoft.Json;

namespace LitJson
{
	public class JsonMapper
	{
		private static readonly JsonSerializerSettings m_settings = new JsonSerializerSettings {
			ObjectCreationHandling	= ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, m_settings);
		}

		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, m_settings);
		}
	}
}
