/*
 * Plays a fireworks show from two launch points. Awake fills a pool of inactive firework objects,
 * and StartFireworks fires a volley every 3.5 s, after a 0.5 s delay, until StopFireworks cancels
 * it. Each volley restarts both particle systems and launches one pooled firework per battery.
 * Update watches both particle counts and schedules a sound whenever one grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireworksController : MonoBehaviour {
  public static FireworksController instance;

  [SerializeField] GameObject singlePrefab;
  [SerializeField] Transform batteryAPosition;
  [SerializeField] Transform batteryBPosition;
  [SerializeField] GameObject particlesA;
  [SerializeField] GameObject particlesB;
  int amount = 20;

  List<GameObject> pool;

  private int _numberOfParticlesA = 0;
  private int _numberOfParticlesB = 0;

  void Awake() {
    pool = new List<GameObject>();

    // The inclusive bound creates amount + 1 objects, 21 with the default. They start inactive
    // under this object so GetAvailable can hand them out.
    for (var i = 0; i <= amount; i++) {
      GameObject firework = Instantiate(singlePrefab);
      firework.SetActive(false);
      firework.transform.parent = this.transform;
      pool.Add(firework);
    }
    instance = this;
  }

  /// <summary>
  /// Returns the first inactive object, or null when all are in flight, in which case Shoot skips
  /// that launch.
  /// </summary>
  GameObject GetAvailable() {
    for (int i = 0; i < pool.Count; i++) {
      if (!pool[i].activeSelf) {
        return pool[i];
      }
    }

    return null;
  }

  public void StartFireworks() {
    InvokeRepeating("Shoot", .5f, 3.5f);
  }

  void Shoot() {
    particlesA.SetActive(true);
    particlesA.GetComponent<ParticleSystem>().Play();
    particlesB.SetActive(true);
    particlesB.GetComponent<ParticleSystem>().Play();
    for (int i = 0; i < 1; i++) {
      Shoot(batteryAPosition, i, -1f);
    }
    for (int i = 0; i < 1; i++) {
      Shoot(batteryBPosition, i, 1f);
    }
  }

  public void StopFireworks() {
    CancelInvoke("Shoot");
    particlesA.GetComponent<ParticleSystem>().Stop();
    particlesB.GetComponent<ParticleSystem>().Stop();
  }

  void Shoot(Transform batteryPosition, int i, float direction) {
    var shootingFirework = GetAvailable();
    if (shootingFirework == null) {
      return;
    }

    shootingFirework.transform.position = batteryPosition.position;
    // With i always 0 here, x is 0 and y falls between 0.9 and 1.1; a random 0.05 gives (0, 1.05).
    shootingFirework.GetComponent<SingleFireworkController>().direction = new Vector2(i * 0.06f * direction, 1f + Random.Range(-0.1f, 0.1f));
    shootingFirework.SetActive(true);
  }

  void Update() {
    var newParticleCountA = particlesA.GetComponent<ParticleSystem>().particleCount;
    if (newParticleCountA < _numberOfParticlesA) {
    } else if (newParticleCountA > _numberOfParticlesA) {
      // A rise in either count plays one sound 0.6 s later. The count is stored every frame, so
      // each frame compares against the previous one.
      Invoke("PlaySound", 0.6f);
    }
    _numberOfParticlesA = newParticleCountA;



    var newParticleCountB = particlesB.GetComponent<ParticleSystem>().particleCount;
    if (newParticleCountB < _numberOfParticlesB) {
    } else if (newParticleCountB > _numberOfParticlesB) {
      Invoke("PlaySound", 0.6f);
    }
    _numberOfParticlesB = newParticleCountB;
  }

  void PlaySound() {
    AudioManager.instance.FireworksSoundSound();
  }
}
