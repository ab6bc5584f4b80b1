/*
 * Maps the TextMeshColor enum to fixed colors through getColor and applies the one chosen in
 * m_color to the attached tk2dTextMesh on Start; ChangeColorTo can switch it later.
 */
using UnityEngine;

public class tk2dTextMeshSetColor : MonoBehaviour {

  public enum TextMeshColor
	{
		NORMAL,
		MONO,
    WHITE,
    BROWN,
    GREEN,
    BLUE,
    BLACK,
    COMMON_FISH_TAG,
    RARE_FISH_TAG,
    SPECIAL_FISH_TAG,
    UNIQUE_FISH_TAG
	}
  /// <summary>
  /// Multiplying scales 0–255 channel values to Unity's 0–1 range, so 247 becomes about 0.969;
  /// alpha stays 1 because both factors have alpha 1.
  /// </summary>
  static Color COLOR_MULT = new Color(1f/255f, 1f/255f, 1f/255f);
  public static Color COLOR_NORMAL               = new Color(247,186,72)   * COLOR_MULT;
  public static Color COLOR_MONO                 = new Color(162,154,133)  * COLOR_MULT;
  public static Color COLOR_WHITE                = Color.white;
  /// <summary>
  /// Same values as COLOR_NORMAL.
  /// </summary>
  public static Color COLOR_BROWN                = new Color(247,186,72)   * COLOR_MULT;
  public static Color COLOR_GREEN                = new Color(155,204,53)   * COLOR_MULT;
  public static Color COLOR_BLUE                 = new Color(69,164,232)   * COLOR_MULT;
  public static Color COLOR_BLACK                = new Color(0,0,0)        * COLOR_MULT;
  /// <summary>
  /// getColor returns neither this nor COLOR_LIGHT_GREEN; callers read them directly as static
  /// fields.
  /// </summary>
  public static Color COLOR_ORANGE               = new Color(238,208,42)   * COLOR_MULT;
  public static Color COLOR_LIGHT_GREEN          = new Color(209,238,180)  * COLOR_MULT;

  /// <summary>
  /// The common and special fish tags share the same values.
  /// </summary>
  public static Color COLOR_COMMON_FISH_TAG = new Color(60,60,60)       * COLOR_MULT;
  public static Color COLOR_RARE_FISH_TAG = new Color(90,60,0)  * COLOR_MULT;
  public static Color COLOR_SPECIAL_FISH_TAG = new Color(60,60,60)   * COLOR_MULT;
  public static Color COLOR_UNIQUE_FISH_TAG = new Color(0,0,0)  * COLOR_MULT;

  public TextMeshColor m_color;
  

  public static Color getColor(TextMeshColor _color)
  {
    // The default branch returns COLOR_NORMAL for any value outside the named cases, such as an
    // int cast to the enum.
    Color color = Color.white;
    
    switch(_color)
    {
    case TextMeshColor.NORMAL:
      color = COLOR_NORMAL;
      break;
    case TextMeshColor.MONO:
      color = COLOR_MONO;
      break;
    case TextMeshColor.WHITE:
      color = COLOR_WHITE;
      break;
    case TextMeshColor.BROWN:
      color = COLOR_BROWN;
      break;
    case TextMeshColor.GREEN:
      color = COLOR_GREEN;
      break;
    case TextMeshColor.BLUE:
      color = COLOR_BLUE;
      break;
    case TextMeshColor.BLACK:
      color = COLOR_BLACK;
      break;
    case TextMeshColor.COMMON_FISH_TAG:
      color = COLOR_COMMON_FISH_TAG;
      break;
    case TextMeshColor.RARE_FISH_TAG:
      color = COLOR_RARE_FISH_TAG;
      break;
    case TextMeshColor.SPECIAL_FISH_TAG:
      color = COLOR_SPECIAL_FISH_TAG;
      break;
    case TextMeshColor.UNIQUE_FISH_TAG:
      color = COLOR_UNIQUE_FISH_TAG;
      break;
    default:
      color = COLOR_NORMAL;
      break;
    }
    
    return color;
  }

  /// <summary>
  /// Applies the inspector-chosen m_color once at startup.
  /// </summary>
  void Start () {
    ChangeColorTo(m_color);
  }



  public void ChangeColorTo(TextMeshColor color)
  {
    Color newColor = getColor(color);
    // Commit rebuilds the text mesh so the new color shows.
    GetComponent<tk2dTextMesh>().color = newColor;
    GetComponent<tk2dTextMesh>().Commit();
  }
}
