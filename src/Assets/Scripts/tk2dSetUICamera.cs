/*
 * On Awake, points the required tk2dCameraAnchor at the camera of the object tagged m_uiCameraTag;
 * if no such object is found, the anchor keeps its camera.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dCameraAnchor))]
public class tk2dSetUICamera : MonoBehaviour {

  [HideInInspector] public int m_index;
  [HideInInspector] public string m_uiCameraTag;

  void Awake()
  {
    GameObject uiCameraObj = GameObject.FindWithTag(m_uiCameraTag);

    if(uiCameraObj != null)
      GetComponent<tk2dCameraAnchor>().AnchorCamera = uiCameraObj.camera;

  }
}
