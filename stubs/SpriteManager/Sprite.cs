// Stands in for the Sprite of Brady Wright's SpriteManager (Unify wiki): one quad of the manager's mesh.
using UnityEngine;

public class Sprite
{
	public Transform	clientTransform;

	// The quad's corners relative to clientTransform, and their indexes in the manager's vertex array.
	public Vector3		v1;
	public Vector3		v2;
	public Vector3		v3;
	public Vector3		v4;
	public int			mv1;
	public int			mv2;
	public int			mv3;
	public int			mv4;

	// Nothing is drawn here, so placing the quad has nothing to update.
	public void Transform()
	{
	}

	// Sprites play no animation here: the manager drops the sprite from its playing list.
	public bool StepAnim(float time)
	{
		return false;
	}
}
