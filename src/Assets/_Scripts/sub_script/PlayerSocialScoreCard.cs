/*
 * One leaderboard card with three mutually exclusive looks (social details, invite button, or
 * loading icon), plus setters for the name, score, rank and profile picture that
 * FacebookPlayerPanel drives.
 */
using UnityEngine;

public class PlayerSocialScoreCard : MonoBehaviour 
{
	public tk2dTextMesh						 	m_playerScore;
	public tk2dTextMesh							m_playerRank;
	public Material 				 			m_profilePicMat;
	public TextMesh 				 			m_playerName;
	public GameObject							m_socialCard;
	public GameObject							m_inviteButton;

	public Texture2D						 	m_defaultProfilePic;
	public GameObject							m_loadingIcon;

	public void SetVisible (bool v)
	{
		gameObject.SetActive (v);
	}

	/// <summary>
	/// Switches between the social view and the invite button, and always hides the loading icon.
	/// </summary>
	public void SetInvite (bool v)
	{
		m_socialCard.SetActive (!v);
		m_inviteButton.SetActive (v);
		m_loadingIcon.SetActive (false);
	}

	/// <summary>
	/// Hides both views; v only controls the loading icon.
	/// </summary>
	public void SetLoading (bool v)
	{
		m_socialCard.SetActive (false);
		m_inviteButton.SetActive (false);
		m_loadingIcon.SetActive (v);
	}

	public void SetPicture (Texture2D tex)
	{
		if (tex != null) 
		{
			// Copies the pixels into a new RGB24 linear texture without mipmaps and uploads it
			// with Apply.
			Texture2D newTex = new Texture2D (tex.width, tex.height, TextureFormat.RGB24, false, true);
			newTex.SetPixels (tex.GetPixels ());
			newTex.Apply ();

			// texelSize.x is 1/width, so the copy is used only when wider than 10 pixels: 50 px
			// gives 0.02 and is used, while 8 px gives 0.125 and falls back to the default
			// picture.
			if (newTex.texelSize.x < 0.1f)
				m_profilePicMat.SetTexture ("_MainTex", newTex);
			else
				m_profilePicMat.SetTexture ("_MainTex", m_defaultProfilePic);
		}
		else
			m_profilePicMat.SetTexture ("_MainTex", m_defaultProfilePic);
	}

	public void SetPlayerName (string name)
	{
		// Names over 12 characters keep the first 12 plus "...", so a 15-character name shows as
		// 12 characters and an ellipsis.
		if (name.Length > 12)
			name = name.Substring (0, 12) + "...";

		m_playerName.text = name;
	}

	public void SetPlayerScore (string score)
	{
		Util.Settk2dTextMesh (m_playerScore, score);
	}

	public void SetPlayerRank (string rank)
	{
		Util.Settk2dTextMesh (m_playerRank, rank);
	}
}
