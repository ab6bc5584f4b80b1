/*
 * Shows or hides m_object opposite to a toggle state: OFF activates it, ON deactivates it, and
 * NO_SET changes nothing.
 */
using UnityEngine;

public class tk2dToggleUI : MonoBehaviour {

  public GameObject m_object;

  public void ChangeButtonStateTo(tk2dToggleButton.ButtonState state){
    switch(state)
    {
      case tk2dToggleButton.ButtonState.OFF:
        {
          m_object.SetActive(true);
        
        }
        break;
      case tk2dToggleButton.ButtonState.ON:
      {
        m_object.SetActive(false);
      
      }
      break;
    }
  }
}
