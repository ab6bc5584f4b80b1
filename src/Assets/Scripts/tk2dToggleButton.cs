/*
 * Two-state sprite toggle. A click on the linked tk2dUIItem flips between ON and OFF, swaps the
 * sprite on m_myButton, optionally pushes the same state to toggle buttons beneath it, and reports
 * the new state through m_onClicked. NO_SET leaves the sprite alone and ignores clicks. In the
 * editor, Update reapplies the state when Util.IsOnInspectorChangedOnly holds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dToggleButton : MonoBehaviour {



  public enum ButtonState{
    ON,
    OFF,
    NO_SET,
  }

  public tk2dToggleButton.ButtonState m_currentState = tk2dToggleButton.ButtonState.NO_SET;

  public tk2dSpriteCollectionData m_dataOn;
  public tk2dSpriteCollectionData m_dataOff;
  public string m_spriteNameOn;
  public string m_spriteNameOff;
  public GameObject m_myButton;
  public bool m_setChildAffect;

  public System.Action<tk2dToggleButton, tk2dToggleButton.ButtonState> m_onClicked;

  public tk2dUIItem m_uiItem;
  public tk2dTextMesh m_buttonLabel;

  private tk2dToggleButton.ButtonState m_previousState;

  void Awake()
  {
    // Falls back to this object so the sprite swap has a target.
    if(m_myButton == null) 
    {
      m_myButton = gameObject;
    }
    ChangeButtonStateTo(m_currentState);
  }

  void Start()
  {
    if(m_uiItem != null)
      m_uiItem.OnClickUIItem += OnClickedUIItem;
  }

  void OnClickedUIItem(tk2dUIItem item)
  {

    switch(m_currentState)
    {
    case tk2dToggleButton.ButtonState.ON:
      {
        ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);
        // The callback runs after the sprite and the children have already changed.
        if(m_onClicked != null) m_onClicked(this, tk2dToggleButton.ButtonState.OFF);
      }
      break;
    case tk2dToggleButton.ButtonState.OFF:
      {
        ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);
        if(m_onClicked != null) m_onClicked(this, tk2dToggleButton.ButtonState.ON);
      }
      break;
    }
  }

  void Update()
  {
    if(Util.IsOnInspectorChangedOnly)
    {
      // m_previousState starts as ON, the enum's first value, so a button set to OFF or NO_SET
      // reapplies its state on the first such Update.
      if(m_previousState != m_currentState){
        ChangeButtonStateTo(m_currentState);
        m_previousState = m_currentState;
      }
      
    }    
  }


  [ContextMenu("Set childs m_setChildAffect=false")]
  void UpdateSwitchState()
  {
    // Clears m_setChildAffect on every other toggle beneath m_myButton so that only this one
    // cascades its state.
    tk2dToggleButton[] toggleChildButtons = m_myButton.transform.GetComponentsInChildren<tk2dToggleButton>();
    foreach(tk2dToggleButton btn in toggleChildButtons)
    {
      if(btn == this) continue;
      
      btn.m_setChildAffect = false;
    }
  }



  public void ChangeButtonStateTo(tk2dToggleButton.ButtonState state)
  {
    m_currentState = state;

    switch(state)
    {
    case tk2dToggleButton.ButtonState.ON:
      {
        m_myButton.GetComponent<tk2dBaseSprite>().SetSprite(m_dataOn, m_spriteNameOn);
        ChangeChildrenButtonStateTo(state);
      }
      break;
    case tk2dToggleButton.ButtonState.OFF:
      {
        m_myButton.GetComponent<tk2dBaseSprite>().SetSprite(m_dataOff, m_spriteNameOff);
        ChangeChildrenButtonStateTo(state);
      }
      break;
    case tk2dToggleButton.ButtonState.NO_SET: // do nothing
      {

      }
      break;
    // Reached only by values outside the three named states, which get the off sprite.
    default: {
        m_myButton.GetComponent<tk2dBaseSprite>().SetSprite(m_dataOff, m_spriteNameOff);
      }
      break;
    }
  }

  public void ChangeChildrenButtonStateTo(tk2dToggleButton.ButtonState state)
  {
    if(m_setChildAffect == true)
    {
      // GetComponentsInChildren includes components on m_myButton itself, which is why this toggle
      // is skipped, and leaves out inactive children. Each child with m_setChildAffect set
      // cascades again to its own descendants, so deeper buttons can be set more than once.
      tk2dToggleButton[] toggleChildButtons = m_myButton.transform.GetComponentsInChildren<tk2dToggleButton>();
      foreach(tk2dToggleButton btn in toggleChildButtons)
      {
        if(btn == this) continue;
        
        btn.ChangeButtonStateTo(state);
      }
    }
  }
}
