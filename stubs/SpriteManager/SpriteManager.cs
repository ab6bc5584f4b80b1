// Stands in for Brady Wright's SpriteManager (Unify wiki), the base of LinkedSpriteManager: the shared mesh
// state it works on. No sprite is ever added here, so the lists stay empty.
using System.Collections;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	protected ArrayList		activeBlocks		= new ArrayList();
	protected ArrayList		activeBillboards	= new ArrayList();
	protected ArrayList		playingAnimations	= new ArrayList();

	protected Mesh			mesh				= new Mesh();
	protected Vector3[]		vertices			= new Vector3[0];
	protected Vector3[]		normals				= new Vector3[0];
	protected Vector2[]		UVs					= new Vector2[0];
	protected Color[]		colors				= new Color[0];
	protected int[]			triIndices			= new int[0];

	protected bool			vertCountChanged;
	protected bool			uvsChanged;
	protected bool			colorsChanged;
	protected bool			updateBounds;
	public bool				autoUpdateBounds;

	protected float			animTimeElapsed;
	protected Sprite		tempSprite;
}
