/*
 * Fades a tk2dTextMesh's color over m_duration seconds of scaled time. Tween or TweenAlpha
 * replaces any existing tween component and captures the current color as the start. The coroutine
 * started in Start lerps and commits every frame, then runs m_colorDoneCallback and removes the
 * component.
 */
using UnityEngine;
using System.Collections;

public class tk2dTextColorTo : MonoBehaviour {

  public delegate void onVoidFunc();
  public onVoidFunc m_colorDoneCallback;

  public GameObject m_go { get; set;}
  public Color m_fromColor { get;set; }
  public Color m_toColor { get;set; }

  public float m_duration { get;set; }

  /// <summary>
  /// AddComponent defers Start until before the next Update, so by then Tween has assigned m_go,
  /// the colors and m_duration.
  /// </summary>
  void Start()
  {
    StartCoroutine(UpdateColor());
  }
  
  IEnumerator UpdateColor()
  {
    float t = 0;
    while (t <= m_duration)
    {
      t += Time.deltaTime;
      // Color.Lerp clamps its factor, so the last step, where t passes m_duration, lands exactly
      // on m_toColor.
      m_go.GetComponent<tk2dTextMesh>().color = Color.Lerp(m_fromColor, m_toColor, t/m_duration);
      m_go.GetComponent<tk2dTextMesh>().Commit();
      yield return null;
    }

    if(m_colorDoneCallback != null) m_colorDoneCallback();

    Destroy(GetComponent<tk2dTextColorTo>());
  }

  public static void Tween(GameObject go, Color toColor, float duration, onVoidFunc callback = null)
  {
    if(go.GetComponent<tk2dTextColorTo>() != null){
      Destroy(go.GetComponent<tk2dTextColorTo>());
    }

    tk2dTextColorTo cTo = go.AddComponent<tk2dTextColorTo>();
    cTo.m_go = go;
    cTo.m_fromColor = cTo.m_go.GetComponent<tk2dTextMesh>().color;
    cTo.m_toColor = toColor;
    cTo.m_duration = duration;

    if(callback != null)
    {
      cTo.m_colorDoneCallback = callback;
    }
  }

  public static void TweenAlpha(GameObject go, float alpha, float duration, onVoidFunc callback = null)
  {
    if(go.GetComponent<tk2dTextColorTo>() != null){
      Destroy(go.GetComponent<tk2dTextColorTo>());
    }

    tk2dTextColorTo cTo = go.AddComponent<tk2dTextColorTo>();
    cTo.m_go = go;
    cTo.m_fromColor = cTo.m_go.GetComponent<tk2dTextMesh>().color;

    // Only alpha changes; RGB stays at the current color.
    Color colorRef = cTo.m_fromColor;
    colorRef.a = alpha;

    cTo.m_toColor = colorRef;
    cTo.m_duration = duration;

    if(callback != null)
    {
      cTo.m_colorDoneCallback = callback;
    }
  }
  
  
}
