/*
 * Advances the attached ParticleSystem each frame by real elapsed time, so its playback is
 * unaffected by Time.timeScale.
 */
using UnityEngine;

public class ParticleAnimatorIgnoreTimeScale : MonoBehaviour {
  double lastTime;
  ParticleSystem particle;

  void Awake () {
    particle = GetComponent<ParticleSystem> ();
  }

  void Start () {
    lastTime = Time.realtimeSinceStartup;
  }

  void Update () {
    float delta = Time.realtimeSinceStartup - (float)lastTime;
    particle.Simulate (delta, true, false);

    lastTime = Time.realtimeSinceStartup;
  }
}
