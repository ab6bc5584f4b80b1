/*
 * Shows the data version number in the attached tk2dTextMesh, formatted through string table entry
 * 78.
 */
using UnityEngine;

public class Version : MonoBehaviour {
  void Start () {
    useGUILayout = false;
    GetComponent<tk2dTextMesh>().text = string.Format(StringTable.GetString(78), GlobalDefination.DATA_VERSION_NUMBER); 
  }
}
