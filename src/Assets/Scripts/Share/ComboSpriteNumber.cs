/*
 * Shows a number with up to three digit sprites, named by a prefix plus the digit, optionally
 * beside a combo sprite, and fades every part in or out with alpha tweens. PlayNumber positions
 * the digits and picks their sprites. Display, Hide and HideImmediately then tween the alpha of
 * all parts together.
 */
using UnityEngine;
using Holoville.HOTween;

public class ComboSpriteNumber : MonoBehaviour {
	string spritePrefix = "effect_no";
	public tk2dBaseSprite m_digitAt1;
	public tk2dBaseSprite m_digitAt2;
	public tk2dBaseSprite m_digitAt3;
	public tk2dBaseSprite m_comboSprite;
	public GameObject m_main;
	public tk2dBaseSprite m_shine;
	
	public GameObject GetMain { get{ return m_main; } }
	public GameObject GetComboSprite { get{ return m_comboSprite.gameObject; } }
	
	public void HideImmediately(){
		Tween(0f , 0f , 0f);
	}
	
	public void Display(){
		Tween(0.4f , 1f , 0f);
	}
	
	/// <summary>
	/// The three digits and the combo sprite snap to fromAlpha before tweening to alpha, while the
	/// shine tweens from its current alpha. Display therefore fades from invisible to opaque over
	/// 0.4 s, and HideImmediately uses zero duration.
	/// </summary>
	public void Tween(float duration , float alpha , float fromAlpha){
		
		Color tempColor = m_digitAt1.color;
		tempColor.a = fromAlpha;
		m_digitAt1.color = tempColor;
		
		tempColor.a = alpha;
		HOTween.To( m_digitAt1 , duration , new TweenParms().Prop("color" , tempColor , false) );
		
		Color tempColor2 = m_digitAt2.color;
		tempColor2.a = fromAlpha;
		m_digitAt2.color = tempColor2;
		
		tempColor2.a = alpha;
		HOTween.To( m_digitAt2 , duration , new TweenParms().Prop("color" , tempColor2 , false) );
		
		Color tempColor3 = m_digitAt3.color;
		tempColor3.a = fromAlpha;
		m_digitAt3.color = tempColor3;
		
		tempColor3.a = alpha;
		HOTween.To( m_digitAt3 , duration , new TweenParms().Prop("color" , tempColor3 , false) );
		
		Color tempColor4 = m_comboSprite.color;
		tempColor4.a = fromAlpha;
		m_comboSprite.color = tempColor4;
		
		tempColor4.a = alpha;
		HOTween.To( m_comboSprite , duration , new TweenParms().Prop("color" , tempColor4 , false) );
		
		Color tempColor5 = m_shine.color;
		tempColor5.a = alpha;
		HOTween.To( m_shine , duration , new TweenParms().Prop("color" , tempColor5 , false) );
	}
	
	/// <summary>
	/// Starts from the first digit's current alpha, so Hide fades from whatever the display
	/// currently shows.
	/// </summary>
	public void Tween(float duration , float alpha){
		Color tempColor = m_digitAt1.color;
		Tween(duration , alpha , tempColor.a);
	}
	
	public void Hide(){
		Tween(0.2f, 0f);
	}
	
	/// <summary>
	/// Digits are spaced 2 units apart around x = 0; with _isMul everything shifts right by one
	/// slot and the combo sprite takes the leftmost one. The combo sprite is only moved when _isMul
	/// is true.
	/// </summary>
	public void PlayNumber(int number , bool _isMul = false){
		
		char[] digitArray = number.ToString().ToCharArray();
		
		// For 123 with _isMul, the ones digit sits at 3, tens at 1, hundreds at -1 and the combo
		// sprite at -3; without _isMul they sit at 2, 0 and -2. Numbers longer than three
		// characters use this layout and show only their last three characters.
		if(digitArray.Length > 2){
			
			if(_isMul){
				m_digitAt1.transform.SetLocalX(3);
				m_digitAt2.transform.SetLocalX(1);
				m_digitAt3.transform.SetLocalX(-1);
				m_comboSprite.transform.SetLocalX(-3);
			}
			else{
				m_digitAt1.transform.SetLocalX(2);
				m_digitAt2.transform.SetLocalX(0);
				m_digitAt3.transform.SetLocalX(-2);
			}
		}
		else if(digitArray.Length > 1){
			
			if(_isMul){
				m_digitAt1.transform.SetLocalX(2);
				m_digitAt2.transform.SetLocalX(0);
				m_comboSprite.transform.SetLocalX(-2);
			}
			else{
				m_digitAt1.transform.SetLocalX(1);
				m_digitAt2.transform.SetLocalX(-1);
			}
		}
		else{
			if(_isMul){
				m_digitAt1.transform.SetLocalX(1);
				m_comboSprite.transform.SetLocalX(-1);
			}
			else
				m_digitAt1.transform.SetLocalX(0);
		}
		
		
		
		if(digitArray.Length > 0){
			 // Digits are read from the right of the string. For 47, m_digitAt1 shows 7,
			 // m_digitAt2 shows 4 and m_digitAt3 is hidden.
			 SetSpriteNumberByNum(m_digitAt1, int.Parse(digitArray[digitArray.Length-1].ToString()));
			 m_digitAt1.gameObject.SetActive(true);
		}
		else
			m_digitAt1.gameObject.SetActive(false);
		
		if(digitArray.Length > 1){
			SetSpriteNumberByNum(m_digitAt2, int.Parse(digitArray[digitArray.Length-2].ToString()));
			m_digitAt2.gameObject.SetActive(true);
		}
		else
			m_digitAt2.gameObject.SetActive(false);
		
		if(digitArray.Length > 2){
			SetSpriteNumberByNum(m_digitAt3, int.Parse(digitArray[digitArray.Length-3].ToString()));
			m_digitAt3.gameObject.SetActive(true);
		}
		else
			m_digitAt3.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// The sprite name is the prefix joined to the digit, such as "effect_no7".
	/// </summary>
	private void SetSpriteNumberByNum(tk2dBaseSprite sprite, int num)
	{
		sprite.SetSprite(spritePrefix + num.ToString());
	}
}
