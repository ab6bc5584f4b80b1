/*
 * Keeps the sprite mesh in step with the sprites each frame. LateUpdate first moves linked sprites
 * and turns billboard quads to face the main camera, then writes the vertex array to the mesh and
 * advances playing animations. After that it uploads only the buffers whose flags are set. When
 * the vertex count has changed, it re-sends every buffer at once.
 */
using UnityEngine;

public class LinkedSpriteManager : SpriteManager
{
	/// <summary>
	/// Scratch fields, overwritten before each read in TransformSprites.
	/// </summary>
	Transform t;
	Vector3 pos;
	Sprite s;
	
	void Start ()
	{
		
	}
	
	void TransformSprites()
	{
		for (int i = 0; i < activeBlocks.Count; i++)
		{
			((Sprite)activeBlocks[i]).Transform();	
		}
		
		if (activeBillboards.Count > 0)
		{
			t = Camera.main.transform;
			
			for (int i = 0; i < activeBillboards.Count; i++)
			{
				s = (Sprite)activeBillboards[i];
				
				pos = s.clientTransform.position;
				
				// Each corner offset (v1..v4) is rotated by the camera's orientation and added to
				// the sprite's position, so the quad always faces the camera.
				vertices[s.mv1] = pos + t.TransformDirection(s.v1);
				vertices[s.mv2] = pos + t.TransformDirection(s.v2);
				vertices[s.mv3] = pos + t.TransformDirection(s.v3);
				vertices[s.mv4] = pos + t.TransformDirection(s.v4);
			}
		}
		
	}
	
	void LateUpdate()
	{	
		TransformSprites();
		
		mesh.vertices = vertices;
		
		if (playingAnimations.Count > 0)
		{
				
			animTimeElapsed = Time.deltaTime;
			
			for (int i = 0; i < playingAnimations.Count; i++)
			{
				tempSprite = (Sprite)playingAnimations[i];
				
				if (!tempSprite.StepAnim(animTimeElapsed))
				{
					playingAnimations.Remove(tempSprite);
					// Remove shifts later entries down one slot; without the decrement the next
					// sprite would be skipped that frame.
					i--;
				}
				
			}
			uvsChanged = true;
		}
		
		
		
		
		// This branch also clears the pending UV and colour flags, but it does not recalculate
		// bounds.
		if (vertCountChanged)
		{
			mesh.uv = UVs;
			mesh.colors = colors;
			mesh.normals = normals;
			mesh.triangles = triIndices;
			vertCountChanged = false;
			uvsChanged = false;
			colorsChanged = false;
			
		}
		else
		{
			if (uvsChanged)
			{
				mesh.uv = UVs;
				uvsChanged = false;
			}
			if (colorsChanged)
			{
				colorsChanged = false;
				mesh.colors = colors;
			}
			if (updateBounds || autoUpdateBounds)
			{
				mesh.RecalculateBounds();
				updateBounds = false;
			}
		}
		
		
		
		
	}
}
