/*
 * Fills the attached tk2dTextMesh with string table entry stringTableIndex, sets maxChars to the
 * text's length and then commits.
 */
using UnityEngine;

public class tk2dStaticTextStringTable : MonoBehaviour {

  public int stringTableIndex = 1;

	void Start () 
  {
    tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
    string text = StringTable.GetString(stringTableIndex);
    textMesh.text = text;
    textMesh.maxChars = text.Length;
    textMesh.Commit();
	}
}
