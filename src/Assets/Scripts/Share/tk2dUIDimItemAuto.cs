/*
 * Adds a dimming overlay to a sprite button at runtime. Start clones this object, removes this
 * script and the children from the clone, makes the clone fully transparent and parents it just in
 * front. It then attaches a tk2dUIDimItemMobile that darkens the overlay to black at 100/255 alpha
 * while the button is pressed.
 */
using UnityEngine;
using Holoville.HOTween;

public class tk2dUIDimItemAuto : MonoBehaviour
{
    public tk2dUIItem m_uiItem;
    public float m_itemZDepth = -0.01f; 
    private Color m_onDownScaleColor = new Color(0,0,0,100f/255f);
    
    // Use this for initialization
    void Start()
    {
        GameObject g =Instantiate(gameObject) as GameObject;
        tk2dUIDimItemAuto d = g.GetComponent<tk2dUIDimItemAuto>();
        if (d != null)
        {
            // Otherwise the clone would carry this script as well.
            Destroy(d);
        }
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Destroy(g.transform.GetChild(i).gameObject);
        }

        // Made transparent before AddComponent, so the added component's Awake records
        // transparency as its resting color.
        g.GetComponent<tk2dBaseSprite>().color = new Color(0,0,0,0);
        
        g.transform.parent = this.transform;
        g.transform.localPosition = Vector3.zero;
        
        g.transform.SetLocalZ(m_itemZDepth);
    
        tk2dUIDimItemMobile n = g.AddComponent<tk2dUIDimItemMobile>();
        n.uiItem = m_uiItem;
    
        n.onDownScale =  m_onDownScaleColor;
        

        // AddComponent already ran OnEnable before uiItem was assigned. Cycling the active state
        // runs OnDisable and OnEnable again, so the press handlers get subscribed to the
        // now-assigned uiItem.
        g.SetActive (false);
        g.SetActive (true);
        return;
    }
}
