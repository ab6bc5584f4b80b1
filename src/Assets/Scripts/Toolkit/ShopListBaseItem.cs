/*
 * Base class for a shop row. It holds the row's sprites, texts and action button, and defines
 * empty virtual hooks that subclasses override to fill and refresh the row. Start calls Init once.
 * m_onClickedActionButton receives the clicked item. The protected helpers write the name, sprite,
 * button text and description.
 */
using UnityEngine;

public class ShopListBaseItem : MonoBehaviour {
	
	/// <summary>
	/// Level cap constant for subclasses.
	/// </summary>
	protected const int MAX_LEVEL = 5;
	
	public tk2dSlicedSprite m_bg;
	public tk2dTextMesh m_itemName;
	public tk2dSprite m_itemSprite;
	public tk2dTextMesh m_itemDesc;
	public tk2dTextMesh m_actionButtonText;
	public tk2dSprite m_priceIcon;
	public tk2dTextMesh m_priceText;
	public GameObject m_actionButtonObj;
	
	
	protected string m_shopItemIdentifier;
	
	public System.Action<ShopListBaseItem> m_onClickedActionButton;
	
	void Start () {
		useGUILayout = false;
		Init();
	}
	
	protected virtual void Init () {
	
	}
	
	public virtual void OnClickedItem () {
		
	}
	
	public virtual void OnButtonActionClicked () {
		
		
		
	}
	
	protected virtual void updateStatus () {
		
	}
	
	protected virtual void updateItemDesc () {
		
	}
	
	protected virtual void updateItemPortrait () {
		
	}
	
	protected virtual void updateItemLevel () {
		 
	}
	
	protected virtual void onItemPurchasedSuccess () {
		
	}
	
	public virtual void updateData () {
		
	}
	
	protected void SetItemSprite (string name) {
		m_itemSprite.SetSprite (name);
	}
	
	protected  void SetActionButtonText (string _text)
	{
		
			Util.Settk2dTextMesh(m_actionButtonText, _text);
	}
	
	protected void SetDescriptionText (string text) {
		 
		 // A row without a description mesh is skipped.
		 if(m_itemDesc == null){
		 	return;
		 }
		
		// maxChars is set to the text length before the text is assigned, so every character fits.
		m_itemDesc.maxChars = text.Length;
		m_itemDesc.text = text;
	}
	
	protected void SetName (string name) {
		m_itemName.text = name;
		// Commit applies the new name to the mesh.
		m_itemName.Commit();
	}
}
