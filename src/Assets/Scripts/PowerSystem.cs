/*
 * CreatePower looks up the prefab field for the type and clones it. It gives the clone's PowerBase
 * the level GameSystem reports for that type and puts the clone under PlayerControlSystem's power
 * container before activating it. A type with no case, or an empty prefab field, creates nothing
 * and reports nothing. Each prefab must carry a PowerBase, since the clone's component is used
 * without a check.
 */
using UnityEngine;

// In-game: makes the chosen weapon (mine) from its prefab, under PlayerControlSystem's power container.
public class PowerSystem : Singleton<PowerSystem>
{
	public GameObject m_spike;				// PowerSpike
	public GameObject m_spinBlade;			// SpinBlade
	public GameObject m_sideBlade;			// SideBlade
	public GameObject m_rollingGun;			// RollingGun
	public GameObject m_rocketLauncher;		// RocketLauncher
	public GameObject m_exploder;			// Mortar
	public GameObject m_ninjaDart;			// NinjaDart
	public GameObject m_wingBoom;			// WingPower
	public GameObject m_saw;				// SawPower

	public void CreatePower(GlobalDefination.PowerType _type)
	{
		GameObject _prefab = GetPowerPrefab(_type);
		if(_prefab == null)
		{
			return;
		}

		GameObject _power = Instantiate(_prefab) as GameObject;
		PowerBase _powerBase = _power.GetComponent<PowerBase>();

		// The weapon's saved level, before its Start reads it.
		_powerBase.SetPowerLevel(GameSystem.Instance.GetMineSpriteLevelByPowerType(_type));

		Transform _container = Singleton<PlayerControlSystem>.Instance.m_powerContainer.transform;
		_power.transform.parent = _container;
		// Zero local position puts the weapon on the container's origin, and as a child it moves
		// with the container.
		_power.transform.localPosition = Vector3.zero;
		_powerBase.SetParentTransform(_container);
		_power.SetActive(true);
	}

	private GameObject GetPowerPrefab(GlobalDefination.PowerType _type)
	{
		switch(_type)
		{
		case GlobalDefination.PowerType.SPIKE:
			return m_spike;
		case GlobalDefination.PowerType.SPIN_BLADE:
			return m_spinBlade;
		case GlobalDefination.PowerType.SIDE_BLADE:
			return m_sideBlade;
		case GlobalDefination.PowerType.ROLLING_GUN:
			return m_rollingGun;
		case GlobalDefination.PowerType.ROCKET_LAUNCHER:
			return m_rocketLauncher;
		case GlobalDefination.PowerType.EXPLODER:
			return m_exploder;
		case GlobalDefination.PowerType.NINJA_DART:
			return m_ninjaDart;
		case GlobalDefination.PowerType.WING_BOOM:
			return m_wingBoom;
		case GlobalDefination.PowerType.SAW:
			return m_saw;
		}
		return null;
	}
}
