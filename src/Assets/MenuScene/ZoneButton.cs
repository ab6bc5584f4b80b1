/*
 * Drives one map zone button, showing its flag, name, best depth and new marker according to the
 * map's level from GameDataManager. A click on a locked map opens an instant-unlock popup whose
 * purchase refreshes the button through updateStatus. A click on an open map plays a sound and
 * invokes m_onClickedZone.
 */
using UnityEngine;

public class ZoneButton : MonoBehaviour
{
	public GlobalDefination.GameMap m_mapId;
    public GlobalDefination.onVoidFunction m_onClickedZone;

    private string m_mapflagUnlocked;
    private string m_mapflagLocked;
    public tk2dBaseSprite m_mapflag;
    public tk2dTextMesh m_mapName;
    public GameObject m_newflag;
    public GameObject m_mapCharPoint;
    public Collider m_zoneTriggerCollider;
    public tk2dTextMesh m_bestDepthMeter;

    #region Public API

    public void Init(string name)
    {
		
        // The current sprite is cached as the unlocked one and its name plus "_locked" as the
        // locked one, so Init must run while the flag shows its unlocked sprite and before
        // SetUnlocked.
        m_mapflagUnlocked = m_mapflag.CurrentSprite.name;
        m_mapflagLocked = m_mapflag.CurrentSprite.name + "_locked";
        Util.Settk2dTextMesh(m_mapName, name);
    }

    public void SetBestDepthMeter(int meter)
    {

        // "N0" adds thousands separators and drops decimals, so 12345 becomes "12,345" in an
        // English culture, followed by string 55.
        Util.Settk2dTextMesh(m_bestDepthMeter, (meter.ToString("N0") + StringTable.GetString(55)));
    }


    protected void SetUnlocked(bool v)
    {
        if (v) {
            m_mapflag.SetSprite(m_mapflagUnlocked);
			m_bestDepthMeter.gameObject.SetActive(true);
        }
        else {
            m_mapflag.SetSprite(m_mapflagLocked);
			m_bestDepthMeter.gameObject.SetActive(false);
        }
    }

    public void SetEnabled(bool v)
    {
        m_zoneTriggerCollider.enabled = v;
    }

    public void SetMapLevel(GlobalDefination.GameMapLevel level)
    {
        // Map levels other than these three leave the button unchanged.
        switch (level) {
            case GlobalDefination.GameMapLevel.LOCKED:
                SetUnlocked(false);
                SetIsNew(false);
                break;
            case GlobalDefination.GameMapLevel.NEW:
                SetUnlocked(true);
                SetIsNew(true);
                break;
            case GlobalDefination.GameMapLevel.UNLOCKED:
                SetUnlocked(true);
                SetIsNew(false);
                break;
        }
    }

    public void SetIsNew(bool v)
    {
        m_newflag.SetActive(v);
    }

    public void updateStatus()
    {
		GlobalDefination.GameMapLevel level = GameDataManager.getMapLevel(m_mapId);
        SetMapLevel(level);
    }

    #endregion

    #region Private methods

    private void onClickedZone()
    {
		if(GameDataManager.getMapLevel(m_mapId) == GlobalDefination.GameMapLevel.LOCKED)
		{
			ShopMapData _data = MonoSingleton<ShopSystem>.Instance.getMapDataFromType(m_mapId);
			
			PopupInstantUnlock _popup = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.INSTANT_UNLOCK, GlobalDefination.PopInsertType.QUEUE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopupInstantUnlock;
			_popup.SetUnlockItemName(_data.name);
			_popup.SetLevelRequiredToUnlock(_data.level);
			_popup.SetUnlockPrice(MonoSingleton<ShopSystem>.Instance.getPriceForIAP(ShopType.MAP, _data.identifier));
			
			_popup.m_onClickInstantUnlockButton += () => {
				// Passes updateStatus to the IAP process so it can refresh this button.
				MonoSingleton<ShopSystem>.Instance.startIAPProcess(ShopType.MAP, _data.identifier, updateStatus);
			};
		}
		else if (m_onClickedZone != null)
		{
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_SELECT_ZONE);
			m_onClickedZone();
		}
    }

    #endregion
}
