using UnityEngine;
using System.Collections.Generic;

// The game's texts, read once at boot from Resources/GameData/StringTable: a JSON array of { "id": n, "text": "..." }.
public static class StringTable
{
	public const string STRING_TABLE_PATH = "GameData/StringTable";

	// Texts the shop reaches by name; OK is the same "OK" the dialogs use by number.
	public enum GlobalText
	{
		OK = 130,
		CONNEXION_FAILED = 170,
		SHOP_RESTORE_ERROR = 171,
		SHOP_RESTORE_OK_0 = 172,
		SHOP_RESTORE_NONE = 173
	}

	private static Dictionary<int, string> m_texts = null;

	public static void Init()
	{
		m_texts = new Dictionary<int, string>();

		TextAsset _textAsset = Resources.Load(STRING_TABLE_PATH) as TextAsset;
		if (_textAsset == null)
		{
			Debug.LogError("StringTable: " + STRING_TABLE_PATH + " not found");
			return;
		}

		StringTableData[] _data = Util.readData<StringTableData>(_textAsset.text);
		for (int i = 0; i < _data.Length; ++i)
		{
			m_texts[_data[i].id] = _data[i].text;
		}
	}

	public static string GetString(int _index)
	{
		if (m_texts == null)
			Init();

		string _text;
		if (m_texts.TryGetValue(_index, out _text))
			return _text;

		Debug.LogWarning("StringTable: no text " + _index);
		return string.Empty;
	}
}

public class StringTableData
{
	public int id;
	public string text;
}
