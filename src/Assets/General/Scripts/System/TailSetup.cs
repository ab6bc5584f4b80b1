/*
 * Shows the tail sprite for a power level and sends that level's tail depth value to
 * LevelControlManager as the mine limit.
 */
using UnityEngine;



public class TailSetup : MonoBehaviour 
{
    float m_maxDepthMeter;
	
	public void UpdateMineLimit(float meter)
	{
		Singleton<LevelControlManager>.Instance.MineTailLevelLimit = meter;
	}
	
	public void SetTail(GlobalDefination.PowerLevel level)
	{
		string spriteName = GameSystem.Instance.GetTailSpriteNameByPowerLevel(level);		
        // Read after the sprite name is looked up and sent as the new limit.
        m_maxDepthMeter = GameSystem.Instance.GetTailLevelValue;
		
        GetComponent<tk2dSprite>().SetSprite(spriteName);

        UpdateMineLimit(m_maxDepthMeter);
	}
}
